// Stand-in for Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm in the host's RemoteClientMMI.dll (data sources dialog): a plain window that names itself.
namespace Lornevia.RemotingServices.RemoteClientMMI
{
	public class DataSourcesForm : LoadedDialogs.PlainDialog
	{
	}
}
