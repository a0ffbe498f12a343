using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using PuntoExe.Patterns.PXTools.Helper;

namespace PuntoExe.Patterns.PXOAV.Helpers
{
	/// <summary>
	/// The names, literals and lengths that the PXOAV templates read from the pattern's settings.
	/// </summary>
	public class GlobalOAVConfig
	{
		private static GlobalOAVConfig m_Config;
		private XmlDocument m_Settings;

		private GlobalOAVConfig(XmlDocument settings)
		{
			m_Settings = settings;
		}

		public static GlobalOAVConfig Config
		{
			get { return m_Config; }
		}

		public static void FromXml(PXOAVSettings settings)
		{
			m_Config = new GlobalOAVConfig(settings.ToXmlDocument());
		}

		public string Literal(string name)
		{
			return Global.Setting(m_Settings, "Literals", name);
		}

		/// <summary>
		/// The literal with the argument in place of its {0}.
		/// </summary>
		public string Literal(string name, string argument)
		{
			return string.Format(Literal(name), argument);
		}

		public string Suffix(string name, string prefix)
		{
			return prefix + Global.Setting(m_Settings, "Suffixes", name);
		}

		public string SystemAttribute(string name)
		{
			return Global.Setting(m_Settings, "SystemAttributes", name);
		}

		public string SystemSubtypeAttribute(string name, string prefix)
		{
			return prefix + SystemAttribute(name);
		}

		public string SystemDomain(string name)
		{
			return Global.Setting(m_Settings, "SystemDomains", name);
		}

		/// <summary>
		/// The lengths of the edit boxes of a data type, separated by semicolons, as "20;40;80".
		/// </summary>
		public string EditBoxLengths(string type)
		{
			return Global.Setting(m_Settings, "EditBoxLengths", type);
		}

		public string StandardAction(string action, string property)
		{
			return Global.Setting(m_Settings, "StandardActions/" + action, property);
		}
	}

	public class GlobalOAV
	{
		public static string AttributesString(Group attributes)
		{
			return AttributesString(attributes, " ", "");
		}

		/// <summary>
		/// The attributes' names, each after the prefix, joined by the separator.
		/// </summary>
		public static string AttributesString(Group attributes, string separator, string prefix)
		{
			List<string> names = new List<string>();
			foreach (TransactionAttribute attribute in attributes)
				names.Add(prefix + attribute.Name);
			return string.Join(separator, names);
		}

		public static string WhereTrnKeysAsVariables(Transaction transaction, int indent)
		{
			return WhereTrnKeysAsVariables(transaction, indent, 0);
		}

		/// <summary>
		/// A Where condition for each key attribute against its variable; the first line is
		/// indented by firstIndent tabs and the others by indent tabs.
		/// </summary>
		public static string WhereTrnKeysAsVariables(Transaction transaction, int indent, int firstIndent)
		{
			List<string> conditions = new List<string>();
			foreach (TransactionAttribute key in transaction.Structure.Root.PrimaryKey)
				conditions.Add("Where " + key.Name + " = &" + key.Name);
			return new string('\t', firstIndent) + string.Join("\r\n" + new string('\t', indent), conditions);
		}

		public static string ParmTrnKeysAsVariables(Transaction transaction)
		{
			return AttributesString(transaction.Structure.Root.PrimaryKey, ", ", "&");
		}

		/// <summary>
		/// The definition's key variables as further parameters, each after a comma; empty with
		/// no definition.
		/// </summary>
		public static string ParmDefinitionAttributesAsVariables(PXOAVDefinition definition)
		{
			if (definition == null)
				return "";
			return "," + ParmTrnKeysAsVariables(definition.ParentTransaction);
		}
	}

	public class ObjectNames
	{
		public static string EditorName(PXOAVEditor editor)
		{
			return editor.Name;
		}

		/// <summary>
		/// The name under which the generated code calls a procedure that the instance names.
		/// </summary>
		public static string ProcedureFullName(string procedure)
		{
			if (procedure == "")
				throw new ApplicationException("The instance names no procedure for a call that the editor makes.");
			return procedure;
		}
	}

	public class SystemObjectOAVReference
	{
		internal SystemObjectOAVReference(string systemObjectName)
		{
			SystemObjectName = systemObjectName;
		}

		public string SystemObjectName { get; }
	}

	public class InstanceHelper
	{
		public static bool HasClasses(XmlNode classes)
		{
			return classes != null && classes.SelectNodes("class").Count > 0;
		}

		/// <summary>
		/// The system object whose OAV attributes the instance edits, in system-object mode.
		/// </summary>
		public static SystemObjectOAVReference SystemObjectOAVReference(PXOAVInstance instance)
		{
			return new SystemObjectOAVReference(Global.AttributeValue(instance.Root, "systemObject"));
		}
	}

	/// <summary>
	/// A numeric edit box: the length and decimals that it holds.
	/// </summary>
	public class NumericLength
	{
		internal NumericLength(string lengthDecimal)
		{
			string[] parts = lengthDecimal.Split('.');
			Length = int.Parse(parts[0]);
			Decimal = (parts.Length > 1) ? int.Parse(parts[1]) : 0;
		}

		public int Length { get; }
		public int Decimal { get; }

		public string Suffix
		{
			get { return Length + "_" + Decimal; }
		}
	}

	/// <summary>
	/// The numeric edit boxes that the settings give as "length.decimals" entries.
	/// </summary>
	public class NumericLengths
	{
		public static ArrayList DecimalLengthAscending()
		{
			return Sorted((a, b) => (a.Decimal != b.Decimal) ? a.Decimal.CompareTo(b.Decimal) : a.Length.CompareTo(b.Length));
		}

		public static ArrayList LengthDecimalAscending()
		{
			return Sorted((a, b) => (a.Length != b.Length) ? a.Length.CompareTo(b.Length) : a.Decimal.CompareTo(b.Decimal));
		}

		private static ArrayList Sorted(Comparison<NumericLength> comparison)
		{
			List<NumericLength> lengths = new List<NumericLength>();
			foreach (string entry in GlobalOAVConfig.Config.EditBoxLengths("Numeric").Split(';'))
				lengths.Add(new NumericLength(entry));
			lengths.Sort(comparison);
			return new ArrayList(lengths);
		}
	}
}
