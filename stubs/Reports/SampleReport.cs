// Stand-in template of reports.dll for the example: the sections and text objects a designed report
// would carry (report header, page header, details, report footer, page footer).
using CrystalDecisions.CrystalReports.Engine;

namespace Reports
{
	public class SampleReport : ReportClass
	{
		public SampleReport()
		{
			string[] names={"ReportHeaderSection1","PageHeaderSection1","DetailSection1","ReportFooterSection1","PageFooterSection1"};
			foreach(string name in names) ReportDefinition.Sections.Add(new Section(name));
			ReportDefinition.Sections[0].ReportObjects.Add("txtTitle",new TextObject("Sample Report"));
			ReportDefinition.Sections[1].ReportObjects.Add("txtHeader",new TextObject("Records"));
			ReportDefinition.Sections[1].ReportObjects.Add("txtBDate",new TextObject(""));
			ReportDefinition.Sections[1].ReportObjects.Add("txtEDate",new TextObject(""));
			ReportDefinition.Sections[4].ReportObjects.Add("txtFooter",new TextObject("End of report"));
		}
	}
}
