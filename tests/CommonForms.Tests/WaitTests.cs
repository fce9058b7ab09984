/*
 * Checks that Wait shows its default text, that setting Msg replaces the label text, and that its
 * button hides the window.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace CommonForms.Tests
{
	public class WaitTests
	{
		[Fact]
		public void E8_ShowsLoadingDataThenMsgAndClosesOnButton()
		{
			Wait w=new Wait();
			w.LoadForm();
			Control lbl=w.Controls["lblMsg"];
			Assert.Equal("正在加载数据,请稍候...",lbl.Text);
			w.Msg="Saving";
			Assert.Equal("Saving",lbl.Text);
			((Button)w.Controls["button1"]).PerformClick();
			Assert.False(w.Visible);
		}
	}
}
