// Stand-in for Acumatica: the Contacts screen (ContactMaint), named by the package through an alias.
using PX.Data;

namespace PX.Objects.CR
{
	public class ContactMaint : PXGraph<ContactMaint>
	{
	}
}
