/*
 * Loads a sound-speed profile from a text file, checks it, and serves it to callers through
 * read-only properties and a COM parameter-provider interface. ReadProfile clears the availability
 * flags. It then calls ReadFile, which picks one of three readers by file extension. Each reader
 * turns lines into numbers with String2DoubleArray and collects depth, speed and sometimes
 * temperature columns. ValidProfile then builds the sorted, flattened profile, and the reader
 * stores the means and sets the matching Has flags. GetParameter_r answers two parameter names
 * from that state, and SetParameter_r with "ReadFile" starts a read.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.FormsAndControls.CommonForms
{
    [ComVisible(true), Guid("B159760D-B296-456f-98B5-1F3AA7BA9AB4"), ProgId("Lornevia.Commonform.XBT")]
    public class XBT : IParameterProviderDN
    {
        #region Private variable declarations

        double meanSoundSpeed = 0;
        double meanTemperature = 0;
        double meanSalinity = 0;
        /// <summary>
        /// Interleaved depth/speed pairs sorted by strictly increasing depth, for example [0, 1500,
        /// 10, 1490]; written only when ValidProfile succeeds.
        /// </summary>
        double[] soundSpeedDepthProfile = null;
        /// <summary>
        /// The four Has flags are cleared by ReadProfile and set only by a reader whose data passed
        /// ValidProfile. The mean fields and the profile array are not cleared, so check the flags
        /// before using the values.
        /// </summary>
        bool hasProfile = false;
        bool hasSoundSpeed = false;
        bool hasTemperature = false;
        bool hasSalinity = false;
        private string profileName = "";

        #endregion

        #region Constructor

        //============================================================
        //========= XBT constructor
        //============================================================
        public XBT()
        {
            FromLan = false;
        }

        #endregion

        #region File reading

        //============================================================
        //========= Read XBT Profile from file
        //============================================================
        private bool ReadFile(string filename)
        {
            MsgLog.LogDebugMessage(filename);

            string extension = Path.GetExtension(filename);

            // The extension is lower-cased, so ".ASVP" and ".asvp" both reach the AML reader. A
            // name without an extension gives an empty string and ends as false.
            if (extension.ToLower() == ".asvp")
            {
                return ReadFileAML(filename);
            }
            else if (extension.ToLower() == ".edf")
            {
                return ReadFileXBT(filename);
            }
            else if (extension.ToLower() == ".000")
            {
                return ReadFileValeport(filename);
            }

            // Any other extension is reported as a failed read.
            return false;
        }

        //============================================================
        //========= Read XBT/Seabird Profile from file
        //============================================================
        private bool ReadFileXBT(string filename)
        {
            // Any exception from opening, reading or parsing lands in the catch, is logged, and
            // makes the method return false.
            try
            {
                IFormatProvider iformat = CultureInfo.InvariantCulture;
                bool profile = false;
                bool salinityFound = false;
                ArrayList altArr = new ArrayList();
                ArrayList tempArr = new ArrayList();
                ArrayList svelArr = new ArrayList();
                double salinity = 0.0;

                using (StreamReader file = new StreamReader(filename))
                {
                    string line;
                    while ((line = file.ReadLine()) != null)
                    {
                        // Data rows start on the line after the header. A row with fewer than
                        // three numbers is skipped, not treated as the end of the table.
                        if (profile)
                        {
                            double[] data = String2DoubleArray(line);

                            if (data.Length > 2)
                            {
                                // Columns 0, 1 and 2 are taken as depth, temperature and sound
                                // speed.
                                altArr.Add(data[0]);
                                tempArr.Add(data[1]);
                                svelArr.Add(data[2]);
                            }
                        }
                        else
                        {
                            //Deepvision files
                            if (line.StartsWith("Depth") //"Depth (Meters)" in deepvision file
                                && line.IndexOf("Temperature") >= 0
                                && line.IndexOf("Sound Velocity") >= 0)
                            {
                                profile = true;
                            }
                        }

                        // Salinity is searched on every line, data rows included, until a value in
                        // range is found. The token must equal "salinity:" exactly once the line
                        // is split on single spaces, and the next token is the value. For example,
                        // "* salinity: 35.0" gives 35.0.
                        if (!salinityFound)
                        {
                            //SBE25 files
                            string keyStr = "salinity:";

                            if (line.IndexOf(keyStr) >= 0)
                            {
                                string[] lineArr = line.Split(' ');

                                for (int i = 0; i < lineArr.Length; i++)
                                {
                                    if (lineArr[i] == keyStr && i + 1 < lineArr.Length)
                                    {
                                        // A value that does not parse throws, which ends the whole
                                        // read as false through the catch.
                                        salinity = Double.Parse(lineArr[i + 1], iformat);

                                        // A value outside [0, 100) is not accepted, and scanning
                                        // continues on later lines.
                                        if (salinity >= 0 && salinity < 100)
                                        {
                                            salinityFound = true;
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (profile)
                {
                    if (ValidProfile(altArr, svelArr))
                    {
                        // The means use every collected row, including rows that ValidProfile
                        // leaves out of the stored profile.
                        meanSoundSpeed = CalculateMeanValue(svelArr);
                        meanTemperature = CalculateMeanValue(tempArr);
                        hasProfile = true;
                        hasSoundSpeed = true;
                        hasTemperature = true;

                        // Salinity is only stored when a profile was also found and is valid.
                        if (salinityFound)
                        {
                            meanSalinity = salinity;
                            hasSalinity = true;
                        }
                    }
                    else
                    {
                        profile = false;
                    }
                }

                return profile;
            }
            catch (Exception ex)
            {
                MsgLog.LogDebugMessage(ex.Message);
            }

            return false;
        }

        //============================================================
        //========= Read AML Profile from file
        //============================================================
        private bool ReadFileAML(string filename)
        {
            // Same error handling as the other readers: any exception is logged and gives false.
            try
            {
                bool profile = false;

                ArrayList altArr = new ArrayList();
                ArrayList svelArr = new ArrayList();

                using (StreamReader file = new StreamReader(filename))
                {
                    string line;
                    // Reading stops at the end of the file or at the first empty line.
                    while ((line = file.ReadLine()) != null && line.Length > 0)
                    {
                        if (profile)
                        {
                            double[] data = String2DoubleArray(line);

                            // Columns 0 and 1 are depth and sound speed. A row with fewer than two
                            // numbers ends data mode, but the values collected so far are kept.
                            if (data.Length > 1)
                            {
                                altArr.Add(data[0]);
                                svelArr.Add(data[1]);
                            }
                            else
                            {
                                // If no later "(...)" header turns data mode back on, profile
                                // stays false and the read fails even though rows were collected.
                                profile = false;
                            }
                        }
                        else if (line.StartsWith("(") && line.EndsWith(")"))
                        {
                            profile = true;
                        }
                    }
                }

                if (profile)
                {
                    if (ValidProfile(altArr, svelArr))
                    {
                        meanSoundSpeed = CalculateMeanValue(svelArr);
                        hasProfile = true;
                        hasSoundSpeed = true;
                    }
                    else
                    {
                        profile = false;
                    }
                }

                return profile;

            }
            catch (Exception ex)
            {
                MsgLog.LogDebugMessage(ex.Message);
            }

            return false;
        }

        //============================================================
        //========= Read Valeport Profile from file
        //============================================================
        private bool ReadFileValeport(string filename)
        {
            try
            {
                // Parses a table with at least five numeric columns after a header line starting
                // with "Date" that contains "SOUND VELOCITY".
                bool profile = false;

                ArrayList altArr = new ArrayList();
                ArrayList tempArr = new ArrayList();
                ArrayList svelArr = new ArrayList();

                using (StreamReader file = new StreamReader(filename))
                {
                    string line;
                    while ((line = file.ReadLine()) != null)
                    {
                        if (profile)
                        {
                            // String2DoubleArray removes '/' and ':', so fields using those
                            // separators still parse as single numbers and keep the column
                            // positions steady.
                            double[] data = String2DoubleArray(line);

                            if (data.Length > 4)
                            {
                                // Column 2 is speed, column 3 is depth and column 4 is
                                // temperature. The first two columns are not used, and rows with
                                // fewer than five numbers are skipped.
                                svelArr.Add(data[2]);
                                altArr.Add(data[3]);
                                tempArr.Add(data[4]);
                            }
                        }
                        else
                        {
                            if (line.StartsWith("Date") && line.IndexOf("SOUND VELOCITY") >= 0) 
                            {
                                profile = true;
                            }
                        }                        
                    }
                }

                if (profile)
                {
                    if (ValidProfile(altArr, svelArr))
                    {
                        meanSoundSpeed = CalculateMeanValue(svelArr);
                        // Same as the XBT reader, the means cover all collected rows; this format
                        // gives no salinity.
                        meanTemperature = CalculateMeanValue(tempArr);
                        hasProfile = true;
                        hasSoundSpeed = true;
                        hasTemperature = true;
                    }
                    else
                    {
                        profile = false;
                    }
                }

                return profile;

            }
            catch (Exception ex)
            {
                MsgLog.LogDebugMessage(ex.Message);
            }

            return false;
        }

        //============================================================
        //========= Valid sound speed entries
        //============================================================
        private bool ValidProfile(ArrayList depth, ArrayList soundSpeed)
        {
            // Depth and speed lists must be the same, non-zero length. The cast on each element
            // assumes the readers stored boxed doubles.
            if (depth.Count != soundSpeed.Count || depth.Count == 0 || soundSpeed.Count == 0)
            {
                return false;
            }

            SortedList sl = new SortedList();
            ArrayList ignored = new ArrayList();
            double prevAlt = 0;
            double prevSvel = 0;

            for (int i = 0; i < depth.Count; i++)
            {
                
                double alt = (double)depth[i];
                double svel = (double)soundSpeed[i];

                // One speed outside 1400–1700 m/s rejects the whole profile with an operational
                // alarm, not just that row.
                if (svel < 1400 || svel > 1700)
                {
                    MsgLog.LogMessage("Environment", MsgLog.msgTypeOperationalAlarm, "Sound Speed Profile contains invalid value " + svel.ToString() + " m/s at " + alt.ToString() + " m", 0);
                    return false;
                }

                // Only rows deeper than the last kept row are considered, so keys rise strictly.
                // That keeps SortedList.Add from hitting a duplicate key, and the sorted order
                // matches the file order. Shallower or equal depths go to the ignored list.
                if (sl.Count == 0 || alt > prevAlt)
                {
                    // Rejects depths outside 0–12000 m and jumps of 100 m/s per metre or more from
                    // the last kept point. For example, after 10 m at 1500, the point 10.5 m at
                    // 1560 gives 60/0.5 = 120 and is ignored, while 11 m at 1500.5 is kept. The
                    // divisor is always positive here, because this branch needs alt > prevAlt
                    // once sl has entries.
                    if (alt < 0 || alt > 12000 || (sl.Count > 0 && Math.Abs(svel - prevSvel) / Math.Abs(alt - prevAlt) >= 100))
                    {
                        MsgLog.LogWarningMessage("Sound Speed Profile ignored value " + svel.ToString() + " m/s at " + alt.ToString() + " m");
                        ignored.Add(alt);
                    }
                    else
                    {
                        // Only kept rows update prevAlt/prevSvel, so later rows are compared
                        // against the last accepted point, not the last row read.
                        sl.Add(depth[i], soundSpeed[i]);
                        prevSvel = svel;
                        prevAlt = alt;
                    }
                }
                else
                {
                    ignored.Add(alt);
                }
            }

            if(sl.Count == 0)
            {
                return false;
            }
            else if(sl.Count == 1)
            {
                MsgLog.LogDebugMessage("Sound Speed Profile: Single value at " + sl.GetKey(0).ToString() + " m");
                sl.Add((double)sl.GetKey(0) + 0.1, (double)sl.GetByIndex(0));               
            }

            // Ignored depths are only logged at debug level; they do not fail the profile.
            if (ignored.Count > 0)
            {
                string s = "";

                foreach (double i in ignored)
                { 
                    s += i + ", ";
                }

                MsgLog.LogDebugMessage("Sound Speed Profile ignored " + ignored.Count + " values: " + s);
            }

            // Flattens the sorted pairs into the even/odd layout: depth at index 2i, speed at
            // 2i+1.
            soundSpeedDepthProfile = new double[sl.Count * 2];

            for (int i = 0; i < sl.Count; i++)
            {
                soundSpeedDepthProfile[i * 2] = (double)sl.GetKey(i);
                soundSpeedDepthProfile[i * 2 + 1] = (double)sl.GetByIndex(i);
            }

            return true;

        } //ValidProfile()

        //============================================================
        //========= Mean value of arraylist
        //============================================================
        private double CalculateMeanValue(ArrayList array)
        {
            // An empty list gives 0 instead of dividing by zero; for example, [1500, 1490] gives
            // 1495.
            if (array.Count <= 0)
            {
                return 0;
            }

            double value = 0;

            foreach (double ss in array)
            {
                value += ss;
            }

            return value / array.Count;
        }

        //============================================================
        //========= Get String as array of doubles (double[])
        //============================================================
        private double[] String2DoubleArray(string inputString)
        {
            // Numbers are parsed with the invariant culture, so the decimal point must be '.'.
            IFormatProvider iformat = CultureInfo.InvariantCulture;
            char cSpace = ' ';
            char cTab = '\t';

            //Eliminate Tab values and replace with space values
            inputString = inputString.Replace(cTab, cSpace);
            //Remove date separator from string
            inputString = inputString.Replace("/", "");
            //Remove time separator from string
            inputString = inputString.Replace(":", "");

            //Split string into array of string values
            string[] doubleString = inputString.Split(cSpace);

            // Empty tokens from runs of spaces or tabs are dropped, so "1.5\t\t1480.2" gives two
            // values, [1.5, 1480.2].
            ArrayList doubleSt = new ArrayList();

            for (int i = 0; i < doubleString.Length; i++)
            {
                if (doubleString[i] != "")
                {
                    doubleSt.Add(doubleString[i]);
                }
            }

            //Allocate output array of double values
            double[] retVal = new double[doubleSt.Count];

            for (int i = 0; i < doubleSt.Count; i++)
            {
                // On the first token that does not parse, only the values before it are returned,
                // so a text row gives no values and fails the length checks of the callers.
                try
                {
                    retVal[i] = Double.Parse(doubleSt[i].ToString(), iformat);
                }
                catch (Exception e)
                {
                    MsgLog.LogDebugMessage("String2Array: Exception, " + inputString + ", " + e.Message);
                    Array.Resize(ref retVal, i);
                    return retVal;
                }
            }

            return retVal; //Return values
        }

        #endregion

        #region Public functions

        //============================================================
        //========= Read file
        //============================================================
        public bool ReadProfile(string filename) //Read Profile
        {
            // Flags are cleared before the file is checked, so a missing or failed file leaves
            // every Has flag false.
            hasProfile = false;
            hasSoundSpeed = false;
            hasTemperature = false;
            hasSalinity = false;

            if (File.Exists(filename))
            {
                // profileName changes only on success, so a failed read keeps the previous name,
                // which ProfileName hides while hasProfile is false.
                if (ReadFile(filename))
                {
                    profileName = filename;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Public properties

        public double MeanSoundSpeed
        {
            get
            {
                return meanSoundSpeed;
            }
        }

        public bool HasSoundSpeed
        {
            get
            {
                return hasSoundSpeed;
            }
        }

        public double MeanTemperature
        {
            get
            {
                return meanTemperature;
            }
        }

        public bool HasTemperature
        {
            get
            {
                return hasTemperature;
            }
        }

        public double MeanSalinity
        {
            get
            {
                return meanSalinity;
            }
        }

        public bool HasSalinity
        {
            get
            {
                return hasSalinity;
            }
        }

        public double[] SoundSpeedProfile
        {
            get
            {
                // Returns the stored array itself, so changes a caller makes to it affect later
                // readers of this object.
                return soundSpeedDepthProfile;
            }
        }

        public bool HasProfile
        {
            get
            {
                return hasProfile;
            }
        }

        public string ProfileName
        {
            get
            {
                // Shows a placeholder text instead of a file name whenever no valid profile is
                // loaded.
                if (hasProfile)
                {
                    return profileName;
                }

                return "--- no Profile ---";
            }
        }

        /// <summary>
        /// Starts as false in the constructor; this class does not read it.
        /// </summary>
        internal bool FromLan { get; set; }

        #endregion

        #region IParameterProvider Members

        /// <summary>
        /// Attribute writes are accepted and discarded, with OK reported.
        /// </summary>
        public void SetParameterAttribute_r(string parameterName, string attributeName, object attributeValue, out int result)
        {
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void SerializeParameterInfo_r(string parameterName, object storage, out int result)
        {
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively. Each known name returns -1 with a null
        /// value when its data is not available, and an unknown name returns -5.
        /// </summary>
        public void GetParameter_r(string parameterName, out object parameterValue, out int result)
        {
            if (parameterName == "MeanSoundSpeed")
            {
                if (HasSoundSpeed)
                {
                    // The double is boxed into the object out-value.
                    parameterValue = MeanSoundSpeed;
                    result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
                    return;
                }
                else
                {
                    parameterValue = null;
                    result = -1;
                    return;
                }
            }
            if (parameterName == "SoundVelocityProfile")
            {
                if (HasProfile)
                {
                    // Hands out the same interleaved depth/speed array that SoundSpeedProfile
                    // returns.
                    parameterValue = soundSpeedDepthProfile;
                    result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
                    return;
                }
                else
                {
                    parameterValue = null;
                    result = -1;
                    return;
                }
            }

            parameterValue = null;
            result = -5;      // parameter is not defined
        }

        /// <summary>
        /// Subscriptions are not tracked: cookie 0 and a null value are returned with OK, and no
        /// callback is stored.
        /// </summary>
        public void SubscribeEx1_r(string parameterName, object notificationCallback, out int cookie, out object parameterValue, out int result)
        {
            cookie = 0;
            parameterValue = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void GetNextParameter_r(out string parameterName, out int result)
        {
            parameterName = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void SetParameterByTime_r(string parameterName, object parameterValue, ulong time, out int result)
        {
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void CloseSubscriptionEx_r(string parameterName, int cookie, out int result)
        {
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void GetParameterAttribute_r(string parameterName, string attributeName, out object attribute, out int result)
        {
            attribute = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        /// <summary>
        /// Reports zero parameters even though GetParameter_r answers two names.
        /// </summary>
        public void GetParameterCount_r(out int count, out int result)
        {
            count = 0;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void EnumParameters_r(out object enumerator, out int result)
        {
            enumerator = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        /// <summary>
        /// Time-based reads return null with OK.
        /// </summary>
        public void GetParameterByTime_r(string parameterName, ulong time, out object parameterValue, out int result)
        {
            parameterValue = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void GetErrorInformation(out string info)
        {
            info = null;
        }

        public void FindParameter_r(string parameterName, out object Parameter, out int result)
        {
            Parameter = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        /// <summary>
        /// Only "ReadFile" does anything; its value is cast to string and used as the file path.
        /// Every other name is accepted with OK and has no effect.
        /// </summary>
        public void SetParameter_r(string parameterName, object parameterValue, out int result)
        {
            if (parameterName == "ReadFile")
            {
                bool success = ReadProfile((string)parameterValue);

                if (!success)
                {
                    // A missing file and a file that did not parse or validate are both reported
                    // as File_Not_Found.
                    result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.File_Not_Found;
                    return;
                }
            }

            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        public void SubscribeEx_r(string parameterName, object notificationCallback, int cookie, out int result)
        {
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        /// <summary>
        /// Enumeration yields no names: a null name with OK.
        /// </summary>
        public void GetFirstParameter_r(out string parameterName, out int result)
        {
            parameterName = null;
            result = (int)Lornevia.CommonAndInterfaces.Interop.Enums.eReturnCodes.OK;
        }

        #endregion
    }
}
