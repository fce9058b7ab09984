/*
 * Checks XBT.ReadProfile on small files written into a per-test temporary folder, which Dispose
 * deletes. The extension picks the format: .asvp in any case, .edf or .000. The tests cover mean
 * values, the profile stored as flat depth/speed pairs, the rules that drop points or fail a whole
 * file, and the result codes of GetParameter_r and SetParameter_r.
 */
using System;
using System.IO;
using Lornevia.FormsAndControls.CommonForms;
using Xunit;

namespace Lornevia.Tests
{
	public class XbtTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance per test and calls Dispose after it, so each test gets its
		/// own folder.
		/// </summary>
		private string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "h7-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Writes a profile file with the given extension into folder and returns its path.
		/// </summary>
		public static string Write(string folder, string ext, params string[] lines)
		{
			// GUID names keep several files in one test from colliding. Only the extension is
			// meaningful to the reader.
			string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ext);
			File.WriteAllLines(path, lines);
			return path;
		}

		private static XBT Read(bool ok, string path)
		{
			XBT xbt = new XBT();
			// Compares ReadProfile's result with the expected outcome, then returns the object for
			// further checks.
			Assert.Equal(ok, xbt.ReadProfile(path));
			return xbt;
		}

		[Fact]
		public void AsvpGivesMeanSpeedAndProfile_StopsAtBlankLine()
		{
			// Reading stops at the blank line, so "30 1000" is ignored. The mean is (1500 + 1498 +
			// 1496) / 3 = 1498.
			XBT xbt = Read(true, Write(dir, ".ASVP", "[SVP]", "(SoundVelocity 1.0 0 202001011200 0 0 3)", "0 1500", "10 1498", "20 1496", "", "30 1000"));
			Assert.Equal(1498, xbt.MeanSoundSpeed);
			Assert.Equal(new double[] { 0, 1500, 10, 1498, 20, 1496 }, xbt.SoundSpeedProfile);
			Assert.False(xbt.HasTemperature);
		}

		[Fact]
		public void EdfGivesSpeedTemperatureAndHeaderSalinity()
		{
			// Here the blank line does not end the rows, so both rows count: speed (1490 + 1488) /
			// 2 = 1489, temperature (10 + 9) / 2 = 9.5. Salinity 34.5 comes from the "%" header
			// line.
			XBT xbt = Read(true, Write(dir, ".edf", "% salinity: 34.5", "Depth (m) Temperature (C) Sound Velocity (m/s)", "0 10 1490", "", "5 9 1488", "end of data"));
			Assert.Equal(new[] { 1489, 9.5, 34.5 }, new[] { xbt.MeanSoundSpeed, xbt.MeanTemperature, xbt.MeanSalinity });
			Assert.True(xbt.HasSalinity);
		}

		[Fact]
		public void ValeportTakesSpeedDepthTemperatureColumns()
		{
			// Columns are found by the header, so the profile pairs DEPTH with SOUND VELOCITY, and
			// the mean temperature is (12 + 11) / 2 = 11.5.
			XBT xbt = Read(true, Write(dir, ".000", "Model 650", "Date Time SOUND VELOCITY DEPTH TEMP", "01/02/2020 12:00:00 1500.5 1.0 12.0", "01/02/2020 12:00:01 1499.5 2.0 11.0"));
			Assert.Equal(new double[] { 1, 1500.5, 2, 1499.5 }, xbt.SoundSpeedProfile);
			Assert.Equal(11.5, xbt.MeanTemperature);
		}

		[Fact]
		public void OutOfRangeSpeedFailsWholeFile_OtherExtensionsAndMissingFilesFail()
		{
			// One speed out of range fails the whole file, leaving no profile and the placeholder
			// name.
			XBT xbt = Read(false, Write(dir, ".asvp", "(x)", "0 1500", "10 1399"));
			Assert.False(xbt.HasProfile);
			Assert.Equal("--- no Profile ---", xbt.ProfileName);
			// An unknown extension fails, an .edf without its column header fails, and a missing
			// file returns false instead of throwing.
			Read(false, Write(dir, ".txt", "(x)", "0 1500"));
			Read(false, Write(dir, ".edf", "no header", "0 10 1490"));
			Read(false, "/nonexistent/a.asvp");
		}

		[Fact]
		public void GradientOf100PerMetreDropsPoint_RepeatedAndShallowerDepthsIgnored()
		{
			// Trace: 10.1 gives (1520 − 1500) / 0.1 = 200 per metre and is dropped. 11/1502 gives
			// 2 per metre against 10 and is kept. The repeated depth 11 and the shallower 5 are
			// skipped, and 12 is kept.
			XBT xbt = Read(true, Write(dir, ".asvp", "(x)", "10 1500", "10.1 1520", "11 1502", "11 1470", "5 1480", "12 1503"));
			Assert.Equal(new double[] { 10, 1500, 11, 1502, 12, 1503 }, xbt.SoundSpeedProfile);
			// The mean still takes every parsed row.
			Assert.Equal((1500 + 1520 + 1502 + 1470 + 1480 + 1503) / 6.0, xbt.MeanSoundSpeed, 9);
			// A rejected first point is no reference for the gradient of the next ones.
			Assert.Equal(new double[] { 5, 1499, 10, 1498 }, Read(true, Write(dir, ".asvp", "(x)", "-0.5 1500", "5 1499", "10 1498")).SoundSpeedProfile);
		}

		[Fact]
		public void SinglePointIsDoubledAtOneDecimetreDeeper()
		{
			// A lone point is repeated 0.1 m deeper, so the profile always has two points.
			Assert.Equal(new double[] { 5, 1500, 5.1, 1500 }, Read(true, Write(dir, ".asvp", "(x)", "5 1500")).SoundSpeedProfile);
		}

		[Fact]
		public void ProviderResultCodes()
		{
			XBT xbt = new XBT();
			object value;
			int result;
			xbt.GetParameter_r("MeanSoundSpeed", out value, out result);
			// Before any file is read, both known names give -1, while an unknown name gives -5.
			Assert.Equal(-1, result);
			xbt.GetParameter_r("SoundVelocityProfile", out value, out result);
			Assert.Equal(-1, result);
			xbt.GetParameter_r("Depth", out value, out result);
			Assert.Equal(-5, result);
			xbt.SetParameter_r("ReadFile", "/nonexistent/a.asvp", out result);
			// A missing file gives -4 and a readable one gives 0, after which the mean is (1500 +
			// 1490) / 2 = 1495.
			Assert.Equal(-4, result);
			xbt.SetParameter_r("ReadFile", Write(dir, ".asvp", "(x)", "0 1500", "10 1490"), out result);
			Assert.Equal(0, result);
			xbt.GetParameter_r("MeanSoundSpeed", out value, out result);
			Assert.Equal(1495.0, value);
			xbt.GetParameter_r("SoundVelocityProfile", out value, out result);
			Assert.Equal(new double[] { 0, 1500, 10, 1490 }, value);
			// Setting an unknown name still gives 0.
			xbt.SetParameter_r("Anything", 1, out result);
			Assert.Equal(0, result);
		}
	}
}
