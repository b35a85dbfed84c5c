// Stand-in for Acumatica: the PX.Data exceptions (PXException, PXSetPropertyException, PXOuterException, redirects ...).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXException : Exception
	{
		public PXException()
		{
		}

		public PXException(string format, params object[] args)
			: base(Format(format, args))
		{
			MessageNoPrefix = Format(format, args);
		}

		public PXException(Exception inner, string format, params object[] args)
			: base(Format(format, args), inner)
		{
			MessageNoPrefix = Format(format, args);
		}

		public string MessageNoPrefix { get; protected set; }

		internal static string Format(string format, object[] args)
		{
			if (format == null)
				return null;
			if (args == null || args.Length == 0)
				return format;
			try
			{
				return string.Format(format, args);
			}
			catch (FormatException)
			{
				return format;
			}
		}
	}

	public class PXSetPropertyException : PXException
	{
		public PXSetPropertyException(string format, params object[] args)
			: base(format, args)
		{
			ErrorLevel = PXErrorLevel.Error;
		}

		public PXSetPropertyException(string format, PXErrorLevel errorLevel, params object[] args)
			: base(format, args)
		{
			ErrorLevel = errorLevel;
		}

		public PXSetPropertyException(IBqlTable row, string format, params object[] args)
			: base(format, args)
		{
			Row = row;
			ErrorLevel = PXErrorLevel.Error;
		}

		public PXSetPropertyException(IBqlTable row, string format, PXErrorLevel errorLevel, params object[] args)
			: base(format, args)
		{
			Row = row;
			ErrorLevel = errorLevel;
		}

		public PXSetPropertyException(Exception inner, PXErrorLevel errorLevel, string format, params object[] args)
			: base(inner, format, args)
		{
			ErrorLevel = errorLevel;
		}

		public PXErrorLevel ErrorLevel { get; protected set; }

		public object Row { get; protected set; }
	}

	public class PXSetPropertyException<Field> : PXSetPropertyException
	{
		public PXSetPropertyException(string format, params object[] args)
			: base(format, args)
		{
		}

		public PXSetPropertyException(string format, PXErrorLevel errorLevel, params object[] args)
			: base(format, errorLevel, args)
		{
		}

		public string FieldName => typeof(Field).Name;
	}

	public class PXRowPersistingException : PXException
	{
		public PXRowPersistingException(string fieldName, object value, string format, params object[] args)
			: base(format, args)
		{
			FieldName = fieldName;
			Value = value;
		}

		public string FieldName { get; }
		public object Value { get; }
	}

	public class PXOuterException : PXException
	{
		public PXOuterException(Dictionary<string, string> innerExceptions, Type graphType, object row, string format, params object[] args)
			: base(format, args)
		{
			InnerFields = innerExceptions.Keys.ToArray();
			InnerMessages = innerExceptions.Values.ToArray();
			Row = row;
		}

		public string[] InnerFields { get; }
		public string[] InnerMessages { get; }
		public object Row { get; }

		public override string Message
		{
			get
			{
				string msg = base.Message;
				for (int i = 0; i < InnerFields.Length; i++)
					msg += " " + InnerFields[i] + ": " + InnerMessages[i];
				return msg;
			}
		}
	}

	public class PXRedirectRequiredException : PXException
	{
		public PXRedirectRequiredException(PXGraph graph, string message)
			: this(graph, false, message)
		{
		}

		public PXRedirectRequiredException(PXGraph graph, bool newWindow, string message)
			: base(message ?? "Redirect")
		{
			Graph = graph;
			Mode = newWindow ? PXRedirectHelper.WindowMode.NewWindow : PXRedirectHelper.WindowMode.Same;
		}

		public PXGraph Graph { get; }

		public PXRedirectHelper.WindowMode Mode { get; set; }
	}

	public static class PXRedirectHelper
	{
		public enum WindowMode
		{
			Same,
			New,
			NewWindow,
			InlineWindow,
			Layer
		}

		public static void TryRedirect(PXGraph graph, WindowMode mode)
		{
			PXRedirectRequiredException ex = new PXRedirectRequiredException(graph, mode != WindowMode.Same, string.Empty);
			ex.Mode = mode;
			throw ex;
		}
	}
}
