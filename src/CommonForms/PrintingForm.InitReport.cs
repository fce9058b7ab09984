using CrystalDecisions.CrystalReports.Engine;

namespace CommonForms
{
	public partial class PrintingForm
	{
		/// <summary>
		/// 自定义表头格式：各报表的子类改写此方法，设置页眉(S2)和页脚(S5)中的文本对象。
		/// </summary>
		protected virtual void InitReport(CrystalDecisions.CrystalReports.Engine.Section S2,CrystalDecisions.CrystalReports.Engine.Section S5)
		{
		}
	}
}
