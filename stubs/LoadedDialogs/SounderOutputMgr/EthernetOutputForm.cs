// Stand-in for Lornevia.DataOutputManagement.Output.EthernetOutputForm in the host's SounderOutputMgr.dll (Ethernet output dialog): a plain window that names itself.
namespace Lornevia.DataOutputManagement.Output
{
	public class EthernetOutputForm : LoadedDialogs.PlainDialog
	{
	}
}
