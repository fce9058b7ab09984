// Stand-in for the report viewer control: instead of rendering pages it shows the text objects of the
// sections above and below the detail section as lines of text and the data source's rows in a list.
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
	public class CrystalReportViewer : UserControl
	{
		private object reportSource;
		private Label header=new Label();
		private Label footer=new Label();
		private ListView rows=new ListView();
		public int ActiveViewIndex;
		/// <summary>
		/// DisplayGroupTree and both selection formulas are only stored by this stub, whereas the
		/// report viewer shows or hides its group tree and filters records by the formulas.
		/// </summary>
		public bool DisplayGroupTree;
		public string SelectionFormula="";
		public string ViewTimeSelectionFormula="";

		public CrystalReportViewer()
		{
			header.Dock=DockStyle.Top;
			header.AutoSize=true;
			header.Padding=new Padding(4);
			header.Font=new Font(Font,FontStyle.Bold);
			footer.Dock=DockStyle.Bottom;
			footer.AutoSize=true;
			footer.Padding=new Padding(4);
			rows.Dock=DockStyle.Fill;
			rows.View=View.Details;
			rows.GridLines=true;
			Controls.Add(rows);
			Controls.Add(footer);
			Controls.Add(header);
		}

		public object ReportSource
		{
			get { return reportSource; }
			set
			{
				reportSource=value;
				ReportClass report=value as ReportClass;
				StringBuilder top=new StringBuilder();
				StringBuilder bottom=new StringBuilder();
				StringBuilder text=top;
				rows.Clear();
				if(report==null) { header.Text=footer.Text=""; return; }
				foreach(Section s in report.ReportDefinition.Sections)
				{
					if(s.Name.StartsWith("Detail")) { text=bottom; continue; }
					int n=text.Length;
					foreach(TextObject t in s.ReportObjects.Values) if(t.Text!="") text.Append(t.Text).Append("    ");
					if(text.Length>n) text.AppendLine();
				}
				header.Text=top.ToString();
				footer.Text=bottom.ToString();
				if(report.Data==null) return;
				foreach(DataColumn c in report.Data.Columns) rows.Columns.Add(c.ColumnName,100);
				foreach(DataRow r in report.Data.Rows)
				{
					string[] cells=new string[report.Data.Columns.Count];
					for(int i=0;i<cells.Length;i++) cells[i]=r[i].ToString();
					rows.Items.Add(new ListViewItem(cells));
				}
			}
		}
	}
}
