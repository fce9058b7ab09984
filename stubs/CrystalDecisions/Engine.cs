// Stand-in for the report engine's document model PrintingForm uses: a template holds its sections
// with named text objects, takes a table as its data source and keeps its paper size and subreports.
// Nothing is rendered here; CrystalReportViewer shows the text objects and rows as they are.
using System.Collections.Generic;
using System.Data;

namespace CrystalDecisions.Shared
{
	public enum PaperSize
	{
	}
}

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportClass
	{
		internal DataTable Data;
		public PrintOptions PrintOptions=new PrintOptions();
		public List<ReportClass> Subreports=new List<ReportClass>();
		public ReportDefinition ReportDefinition=new ReportDefinition();

		public void SetDataSource(DataTable dataTable)
		{
			Data=dataTable;
		}
	}

	public class PrintOptions
	{
		public CrystalDecisions.Shared.PaperSize PaperSize;
	}

	public class ReportDefinition
	{
		public List<Section> Sections=new List<Section>();
	}

	public class Section
	{
		public string Name;
		public Dictionary<string,TextObject> ReportObjects=new Dictionary<string,TextObject>();

		public Section(string name)
		{
			Name=name;
		}
	}

	public class TextObject
	{
		public string Text;

		public TextObject(string text)
		{
			Text=text;
		}
	}
}
