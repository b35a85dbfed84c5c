using PX.Data;
using PX.Objects.CS;

namespace AdvancedCommission.Expressions.Retrievals
{
	public abstract partial class RetrievalBase
	{
		/// <summary>
		/// The answer of the row (by its NoteID) for the attribute; the attribute's default value when the row has no answer.
		/// </summary>
		private static object EvaluateAttribute(PXGraph graph, string attribute, System.Guid? refNoteId)
		{
			CSAttribute csAttribute = GetAttribute(graph, attribute);
			CSAnswers answer = GetAnswers(graph, attribute, refNoteId);

			if (answer?.Value is null)
			{
				return GetDefaultAttributeValue(csAttribute);
			}

			return IsAttributeCheckbox(csAttribute)
				? (object)(answer.Value == "1" || bool.TrueString.Equals(answer.Value, System.StringComparison.OrdinalIgnoreCase))
				: answer.Value;
		}
	}
}
