using System;

namespace Lornevia.CommonAndInterfaces.Interop.OwnShip
{
	/// <summary>
	/// Sea water formulas. Frequency in Hz, salinity in ppt, depth in m, temperature in degrees C,
	/// sound speed in m/s.
	/// </summary>
	public interface IEnvironmentCalculations
	{
		/// <summary>
		/// Absorption coefficient in dB/m.
		/// </summary>
		double CalculateAbsorption(double frequency, double salinity, double depth, double acidity, double soundVelocity, double temperature);

		/// <summary>
		/// Sound speed in m/s; without salinity (haveSalinity false) the formula's own default
		/// salinity is used.
		/// </summary>
		double CalculateSoundSpeed(bool haveSalinity, double salinity, double depth, double temperature);
	}
}
