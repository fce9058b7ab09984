// Stand-in for the host's environment calculations service (IEnvironmentCalculations): sea water
// sound speed after Mackenzie (1981) and absorption after Francois and Garrison (1982).
using System;
using Lornevia.CommonAndInterfaces.Interop.OwnShip;

namespace HostStandIn
{
	public class EnvironmentCalculations : IEnvironmentCalculations
	{
		/// <summary>
		/// Francois-Garrison: boric acid, magnesium sulphate and pure water parts, in dB/km, returned
		/// in dB/m. Frequency in Hz, salinity in ppt, depth in m, temperature in degrees C.
		/// </summary>
		public double CalculateAbsorption(double frequency, double salinity, double depth, double acidity, double soundVelocity, double temperature)
		{
			double f = frequency / 1000.0;
			double f2 = f * f;
			double t = temperature;
			double kelvin = t + 273.0;

			// Boric acid
			double a1 = 8.86 / soundVelocity * Math.Pow(10, 0.78 * acidity - 5);
			double fr1 = 2.8 * Math.Sqrt(salinity / 35.0) * Math.Pow(10, 4 - 1245 / kelvin);
			double boric = a1 * fr1 * f2 / (fr1 * fr1 + f2);

			// Magnesium sulphate
			double a2 = 21.44 * salinity / soundVelocity * (1 + 0.025 * t);
			double p2 = 1 - 1.37e-4 * depth + 6.2e-9 * depth * depth;
			double fr2 = 8.17 * Math.Pow(10, 8 - 1990 / kelvin) / (1 + 0.0018 * (salinity - 35));
			double magnesium = a2 * p2 * fr2 * f2 / (fr2 * fr2 + f2);

			// Pure water
			double a3 = (t <= 20)
				? 4.937e-4 - 2.59e-5 * t + 9.11e-7 * t * t - 1.50e-8 * t * t * t
				: 3.964e-4 - 1.146e-5 * t + 1.45e-7 * t * t - 6.5e-10 * t * t * t;
			double p3 = 1 - 3.83e-5 * depth + 4.9e-10 * depth * depth;
			double water = a3 * p3 * f2;

			return (boric + magnesium + water) / 1000.0;
		}

		/// <summary>
		/// Mackenzie's nine-term equation; without salinity 35 ppt is taken.
		/// </summary>
		public double CalculateSoundSpeed(bool haveSalinity, double salinity, double depth, double temperature)
		{
			double s = (haveSalinity ? salinity : 35.0) - 35.0;
			double t = temperature;
			double d = depth;
			return 1448.96 + 4.591 * t - 5.304e-2 * t * t + 2.374e-4 * t * t * t
				+ 1.340 * s + 1.630e-2 * d + 1.675e-7 * d * d
				- 1.025e-2 * t * s - 7.139e-13 * t * d * d * d;
		}
	}
}
