using System;
using System.Collections.Generic;
using System.Xml;
using Artech.Architecture.Common.Objects;
using PuntoExe.Patterns.PXOAV;

namespace PuntoExe.Patterns.PXTools.Helper
{
	public class Global
	{
		/// <summary>
		/// The kinds of object that a block is generated for.
		/// </summary>
		public enum ObjType
		{
			Transaction,
			WebPanel,
			Pda
		}

		/// <summary>
		/// The node's attribute of that name, empty when the node or the attribute is missing.
		/// </summary>
		public static string AttributeValue(XmlNode node, string name)
		{
			XmlAttribute attribute = (node != null && node.Attributes != null) ? node.Attributes[name] : null;
			return (attribute != null) ? attribute.Value : "";
		}

		/// <summary>
		/// The setting of that name in a section of the settings document.
		/// </summary>
		internal static string Setting(XmlDocument settings, string section, string name)
		{
			XmlNode node = settings.DocumentElement.SelectSingleNode(section);
			if (node == null || node.Attributes[name] == null)
				throw new ApplicationException("The pattern settings have no " + section + " " + name + ".");
			return node.Attributes[name].Value;
		}
	}

	/// <summary>
	/// The general settings of the pattern's templates.
	/// </summary>
	public class GlobalConfigGeneral
	{
		private static GlobalConfigGeneral m_Config;
		private XmlDocument m_Settings;

		private GlobalConfigGeneral(XmlDocument settings)
		{
			m_Settings = settings;
		}

		public static GlobalConfigGeneral Config
		{
			get { return m_Config; }
		}

		public static void FromXml(XmlDocument settings)
		{
			m_Config = new GlobalConfigGeneral(settings);
		}

		public string Template(string name)
		{
			return Global.Setting(m_Settings, "Templates", name);
		}

		internal XmlNode Variables
		{
			get { return m_Settings.DocumentElement.SelectSingleNode("Variables"); }
		}
	}

	/// <summary>
	/// The standard variables of a generated object, by name.
	/// </summary>
	public class ObjectVariables : Dictionary<string, string>
	{
	}

	public class Variables
	{
		public static ObjectVariables StandardVariables()
		{
			ObjectVariables variables = new ObjectVariables();
			foreach (XmlAttribute variable in GlobalConfigGeneral.Config.Variables.Attributes)
				variables.Add(variable.Name, variable.Value);
			return variables;
		}

		public static string ObjectVar(string name)
		{
			return "&" + StandardVariables()[name];
		}

		/// <summary>
		/// Start code that finds how the object's window was opened and loads the window variables.
		/// </summary>
		public static string WindowTypeBlock()
		{
			string parameters = "";
			foreach (string variable in StandardVariables().Values)
				parameters += " ,&" + variable;
			return "\t// Window Type.\r\n\t" + GlobalConfigGeneral.Config.Template("WindowTypeProcedure") + ".Call(&Pgmname" + parameters + " )";
		}
	}

	public class TextFunctions
	{
		/// <summary>
		/// The text with each of its lines indented by that many tabs.
		/// </summary>
		public static string Indent(string text, int levels)
		{
			string tabs = new string('\t', levels);
			return tabs + text.Replace("\r\n", "\r\n" + tabs);
		}
	}

	/// <summary>
	/// A button of the generated form and the event that it raises.
	/// </summary>
	public class ActionButton
	{
		private string m_Name;
		private string m_Event;
		private string m_Caption;
		private string m_Code;
		private KBModel m_Model;

		public ActionButton(string name, string eventName, string caption, string code, KBModel model)
		{
			m_Name = name;
			m_Event = eventName;
			m_Caption = caption;
			m_Code = code;
			m_Model = model;
		}

		/// <summary>
		/// The button's event; without code of its own it runs the code of the standard action
		/// that the knowledge base's settings give for the event.
		/// </summary>
		public string ButtonEvent()
		{
			string code = m_Code;
			if (code == "")
				code = Global.Setting(PXOAVSettings.Get(m_Model).ToXmlDocument(), "StandardActions/" + m_Event, "Code");
			return "Event '" + m_Event + "'  // " + m_Name + ": " + m_Caption + "\r\n\t" + code + "\r\nEndEvent  // " + m_Event;
		}
	}
}
