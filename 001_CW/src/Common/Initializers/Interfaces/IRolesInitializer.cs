namespace AdvancedCommission.Common.Initializers.Interfaces
{
	public interface IRolesInitializer
	{
		void CreateRoleIfRequired(string rolename, string description, bool commissionAdmin);
	}
}
