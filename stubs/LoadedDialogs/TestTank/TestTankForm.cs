// Stand-in for Lornevia.TestComponents.TestTank.TestTankForm in the host's TestTank.dll (test tank dialog): a plain window that names itself.
namespace Lornevia.TestComponents.TestTank
{
	public class TestTankForm : LoadedDialogs.PlainDialog
	{
	}
}
