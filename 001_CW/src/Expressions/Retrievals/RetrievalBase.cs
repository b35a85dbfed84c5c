/*
 * Base for retrievals that read a value off a record related to an invoice line, project or
 * contract. The public Retrieve dispatches on the row's runtime type to one of three abstract
 * overloads, which subclasses implement by finding the related record and passing it to GetValue.
 * GetValue either returns a field value through the graph cache or hands off to attribute
 * evaluation by the record's note ID.
 */
using PX.CS;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.Objects.CT;
using PX.Objects.PM;

namespace AdvancedCommission.Expressions.Retrievals
{
	public abstract partial class RetrievalBase
	{
		protected abstract object Retrieve(string fieldName, string attribute, ARTran row);

		protected abstract object Retrieve(string fieldName, string attribute, Contract row);

		protected abstract object Retrieve(string fieldName, string attribute, PMProject row);

		public object Retrieve(string fieldName, string attribute, object row)
		{
			if (row is ARTran arTran)
			{
				return Retrieve(fieldName, attribute, arTran);
			}
			else if (row is PMProject project)
			{
				return Retrieve(fieldName, attribute, project);
			}
			else if (row is Contract contract)
			{
				return Retrieve(fieldName, attribute, contract);
			}
			else
			{
				throw new PXException("System could not interpret the value for Target Condition");
			}
		}

		protected static object GetValue(string fieldName, string attribute, PXGraph graph, dynamic row, System.Type cacheType)
		{
			if (attribute is null)
			{
				// With no attribute and no field name the whole record is returned; otherwise the
				// field's external value is read from the cache and unwrapped.
				return fieldName is null
					? row
					: ConvertFromExtValue(graph.Caches[cacheType].GetValueExt(row, fieldName));
			}
			// Row is dynamic, so NoteID is resolved at run time and a record without that property
			// fails only here.
			return EvaluateAttribute(graph, attribute, row.NoteID);
		}

		private static object GetDefaultAttributeValue(CSAttribute csAttribute)
		{
			// Checkbox attributes default to false, all others to an empty string.
			return IsAttributeCheckbox(csAttribute) ? false : (object)string.Empty;
		}

		private static bool IsAttributeCheckbox(CSAttribute csAttribute)
		{
			// Null-conditional access makes a missing attribute count as not a checkbox.
			return csAttribute?.ControlType == 4;
		}

		private static PXResultset<CSAttribute> GetAttribute(PXGraph graph, string attribute)
		{
			return PXSelect<CSAttribute, Where<CSAttribute.attributeID, Equal<Required<CSAttribute.attributeID>>>>.Select(graph, attribute);
		}

		private static PXResultset<CSAnswers> GetAnswers(PXGraph graph, string attribute, System.Guid? refNoteId)
		{
			return PXSelectJoin<CSAnswers,
									InnerJoin<CSAttribute, On<CSAttribute.attributeID, Equal<CSAnswers.attributeID>>>,
								Where<CSAnswers.refNoteID, Equal<Required<CSAnswers.refNoteID>>,
									And<CSAnswers.attributeID, Equal<Required<CSAnswers.attributeID>>>>>.Select(graph, refNoteId, attribute);
		}

		private static object ConvertFromExtValue(object extValue)
		{
			return extValue is PXFieldState fieldState
				? fieldState.Value
				: extValue;
		}
	}
}
