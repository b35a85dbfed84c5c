using System;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.Objects.EP;
using PX.SM;

namespace AdvancedCommission.Tests
{
	// Shared setup of the commission lifecycle tests: COMM numbering, setup, reason codes, "admin" (Superadmin) and
	// "clerk" (employee of salesperson Bob), a plan per frequency (ids 1-5: M, Q, Y, B, D), invoices and commissions seeded directly.
	internal static class LifecycleSetup
	{
		internal const int Alice = 1, Bob = 2;
		internal static readonly Guid Admin = Guid.NewGuid(), Clerk = Guid.NewGuid();

		internal static void Start(Guid user, DateTime businessDate)
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			Login(user, businessDate);
			PXDatabase.Seed(new Numbering { NumberingID = "COMM", NewSymbol = "<NEW>", UserNumbering = false });
			PXDatabase.Seed(new NumberingSequence { NumberingID = "COMM", NumberingSEQ = 1, StartDate = new DateTime(1900, 1, 1), StartNbr = "COMM000000", LastNbr = "COMM000000", NbrStep = 1 });
			PXDatabase.Seed(new TALMETIACommissionSetup { CommissionPlanNumberingId = "COMMISSPLN", CommissionRuleNumberingId = "COMMISSRUL", CommissionNumberingId = "COMM" });
			PXDatabase.Seed(new ReasonCode { ReasonCodeID = "COMM", Descr = "Commission", Usage = "M" });
			PXDatabase.Seed(new ReasonCode { ReasonCodeID = "COMMADJ", Descr = "Commission Adjustment", Usage = "J" });
			PXDatabase.Seed(new ReasonCode { ReasonCodeID = "BONUS", Descr = "Year-end bonus", Usage = "J" });
			var role = new Roles { Rolename = "CommissionAdmin" };
			role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = true;
			PXDatabase.Seed(role);
			PXDatabase.Seed(new UsersInRoles { Username = "admin", Rolename = "CommissionAdmin" });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = Alice, SalesPersonCD = "ALICE", IsActive = true });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = Bob, SalesPersonCD = "BOB", IsActive = true });
			PXDatabase.Seed(new EPEmployee { BAccountID = 50, AcctCD = "CLERK", UserID = Clerk, SalesPersonID = Bob });
			int id = 1;
			foreach (string frequency in new[] { "M", "Q", "Y", "B", "D" })
				PXDatabase.Seed(new TALMETIACommissionPlan { CommissionPlanId = id, CommissionPlanCd = "PLAN-" + frequency, Name = frequency, Type = "F", Frequency = frequency, PayoutType = id++ == 1 ? "I" : "Q", IsActive = true });
		}

		internal static void Login(Guid user, DateTime businessDate) => PXHost.AccessInfo = new AccessInfo
		{
			UserID = user, UserName = user == Admin ? "admin" : "clerk", BusinessDate = businessDate, ScreenID = "CW.30.10.00"
		};

		// A released invoice (or credit memo) with one line.
		internal static void Invoice(string docType, string refNbr, decimal amount, string status = ARDocStatus.Open)
		{
			PXDatabase.Seed(new ARInvoice { DocType = docType, RefNbr = refNbr, CustomerID = 10, Status = status, Released = true, Hold = false, DocDate = new DateTime(2026, 1, 10), CuryOrigDocAmt = amount, OrigDocAmt = amount, CuryLineTotal = amount, CuryTaxTotal = 0m, DocBal = amount, NoteID = Guid.NewGuid() });
		}

		internal static TALMETIACommission Commission(int id, string status, int salesPerson, int plan = 1, string invoice = null, string docType = "INV", string type = "C", DateTime? date = null, decimal amount = 10m, Action<TALMETIACommission> set = null)
		{
			var commission = new TALMETIACommission
			{
				CommissionId = id, CommissionCd = "C" + id, CommissionType = type, Status = status, SalesPersonId = salesPerson, CommissionPlanId = plan,
				InvoiceDocumentType = invoice == null ? null : docType, InvoiceReferenceNumber = invoice, InvoiceLineNumber = invoice == null ? null : 1,
				CommissionDate = date ?? new DateTime(2026, 1, 20), AmountToPay = amount, FullCommissionAmount = amount * 10, ReasonCode = "COMM", CreatedById = Admin
			};
			set?.Invoke(commission);
			PXDatabase.Seed(commission);
			return commission;
		}

		internal static string StatusOf(int id) => PXDatabase.SelectAll<TALMETIACommission>().Find(c => c.CommissionId == id).Status;
	}
}
