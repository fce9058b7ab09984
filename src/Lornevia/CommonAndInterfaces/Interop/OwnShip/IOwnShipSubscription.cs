using System;
using Lornevia.CommonAndInterfaces.Interop.Parameter;

namespace Lornevia.CommonAndInterfaces.Interop.OwnShip
{
	/// <summary>
	/// The own-ship service; its installation offsets and angles (TransducerOffsetX ... MRUAlphaZ,
	/// doubles) are read and written through IParameterProvider.
	/// </summary>
	public interface IOwnShipSubscription : IParameterProvider
	{
	}
}
