// Stand-in for the host IDE's SDK (Artech.TemplateEngine): the template base and the interfaces
// through which the host drives a template. Plain, with the members that the templates call.
using System.IO;
using Artech.Helper;

namespace Artech.TemplateEngine
{
	public interface ITemplateInterface
	{
		PropertyTable PropertiesObject { get; set; }
		void CreateEmptyPropertiesTable();
		void RenderCode(TextWriter writer);
		void DisposeDomain();
	}

	public interface ITemplateInfoInterface
	{
		string DirectoryName { get; set; }
		string LanguageString { get; set; }
		string Description { get; set; }
		string TargetLanguage { get; set; }
	}

	public interface IMainTemplateInterface
	{
		bool IsMainTemplate { get; }
	}

	public abstract class Template
	{
		protected bool m_NewLinePending;

		public int IndentLevel { get; set; }

		/// <summary>
		/// The writer of the current Render, into which a template renders its blocks.
		/// </summary>
		public TextWriter Response { get; private set; }

		public void Write(TextWriter writer, object text)
		{
			writer.Write(text);
		}

		/// <summary>
		/// Sets the template's public property of that name.
		/// </summary>
		public void SetProperty(string name, object value)
		{
			GetType().GetProperty(name).SetValue(this, value);
		}

		public void Render(TextWriter writer, ref bool newLinePending)
		{
			Response = writer;
			m_NewLinePending = newLinePending;
			((ITemplateInterface)this).RenderCode(writer);
			newLinePending = m_NewLinePending;
		}
	}
}
