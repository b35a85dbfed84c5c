// Stand-in for Acumatica: builds a popup panel from its markup resource (Control/Register directives and server tags).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace PX.Web.UI
{
	internal static class PanelMarkup
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Regex directive = new Regex(@"<%@\s*(\w+)(.*?)%>", RegexOptions.Singleline);
		private static readonly Regex attribute = new Regex(@"(\w+)=""([^""]*)""");

		internal static Control Load(string resourceName)
		{
			string markup;
			using (Stream stream = WebsiteResources.Open(resourceName) ?? throw new InvalidOperationException($"The resource '{resourceName}' is not found."))
			using (var reader = new StreamReader(stream))
				markup = reader.ReadToEnd();
			var namespaces = new Dictionary<string, string> { ["urn:asp"] = "System.Web.UI.WebControls" };
			Control owner = null;
			foreach (Match m in directive.Matches(markup))
			{
				Dictionary<string, string> a = attribute.Matches(m.Groups[2].Value).Cast<Match>().ToDictionary(x => x.Groups[1].Value, x => x.Groups[2].Value);
				if (m.Groups[1].Value == "Control")
					owner = (Control)Activator.CreateInstance(FindType(a["Inherits"]));
				else if (m.Groups[1].Value == "Register")
					namespaces["urn:" + a["TagPrefix"]] = a["Namespace"];
			}
			string xmlns = string.Concat(namespaces.Keys.Select(n => $" xmlns:{n.Substring(4)}=\"{n}\""));
			foreach (XElement element in XElement.Parse($"<markup{xmlns}>{directive.Replace(markup, "")}</markup>").Elements())
				Build(element, owner, owner, namespaces);
			return owner;
		}

		private static void Build(XElement element, object parent, Control owner, Dictionary<string, string> namespaces)
		{
			object item = element.Name.NamespaceName.Length == 0
				? parent.GetType().GetProperty(element.Name.LocalName).GetValue(parent)
				: Activator.CreateInstance(FindType(namespaces[element.Name.NamespaceName] + "." + element.Name.LocalName));
			if (element.Name.NamespaceName.Length > 0)
			{
				foreach (XAttribute a in element.Attributes())
					Set(item, a.Name.LocalName, a.Value, owner);
				if (item is Control control && control.ID != null)
					owner.GetType().GetField(control.ID, Members)?.SetValue(owner, control);
				object target = parent is Control c ? c.Controls : parent is TreeNode node ? node.ChildNodes : parent;
				target.GetType().GetMethod("Add", new[] { item.GetType() }).Invoke(target, new[] { item });
			}
			foreach (XElement child in element.Elements())
				Build(child, item, owner, namespaces);
		}

		private static void Set(object item, string name, string value, Control owner)
		{
			if (name == "runat")
				return;
			EventInfo e = name.StartsWith("On") ? item.GetType().GetEvent(name.Substring(2)) : null;
			if (e != null)
			{
				MethodInfo handler = owner.GetType().GetMethod(value, Members) ?? throw new InvalidOperationException($"The handler '{value}' is not found.");
				e.AddEventHandler(item, Delegate.CreateDelegate(e.EventHandlerType, owner, handler));
				return;
			}
			PropertyInfo property = item.GetType().GetProperty(name) ?? throw new InvalidOperationException($"'{item.GetType().Name}' has no property '{name}'.");
			property.SetValue(item, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
		}

		private static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
				?? throw new InvalidOperationException($"The type '{name}' is not found.");
		}
	}
}
