/*
 * Holds the data shapes and numeric ids used around time-keyed flight records, plus the math that
 * adds interpolated entries, derives attitude from positions and removes a time range. IPs and
 * IPsEx walk each recorded entry together with its successor in stack order. They pass each pair,
 * with a ratio taken from the recorded and target frame rates, to AMPEx or AMP, which write into a
 * clone of flightinfoHash's table. After the walk the clone becomes the table, and sortedHash,
 * tableFlightInfoClone, tableFlightInfoClonePerf and tableFlightInitCount are rebuilt from it, so
 * those fields reflect the new entries only once the method returns. AdjustPoints fills the speed,
 * pitch, heading and bank of one point from its neighbours using DAndV, SDistance,
 * approximatePitch, bearing and HDGChange. CuteReplay works over tableFlightInfoClonePerf, and dk
 * and dm are interpolation helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SimEnvConnEngine
{
    /// <summary>
    ///     Basic methods.
    /// </summary>
    public partial class RecordFlightInfo
    {
        #region Camera

        /// <summary>
        /// Sequential layout with Pack=1 keeps the four doubles contiguous in declaration order
        /// with no padding, 32 bytes in all, so reordering or inserting fields changes the byte
        /// layout whenever the struct is marshaled.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightCameraMSFS
        {
            public double PitchVel;
            public double BankVel;
            public double EyeVel;
            public double HDGVel;
        }

        /// <summary>
        /// Twelve doubles, 96 bytes, laid out in declaration order without padding; the last four
        /// fields repeat the names and order of RecordFlightCameraMSFS, so the final 32 bytes of
        /// both structs have the same sequence.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightCamera
        {
            public double EyeZ;
            public double EyeBckw;
            public double EyeFwd;
            public double BankC;
            public double HDGC;
            public double EyeX;
            public double EyeY;
            public double PitchC;
            public double PitchVel;
            public double BankVel;
            public double EyeVel;
            public double HDGVel;
        }

        /// <summary>
        ///     Camera Cycle Class
        /// </summary>
        public class CAMERACYCLETYPE
        {
            /// <summary>
            /// Each list holds view codes of the form "a-b-c", whose first segment matches COCKPIT,
            /// EXTERNAL or SHOWCASE below; CycleOrderCustom is created empty and nothing here fills
            /// it.
            /// </summary>
            public List<string> CycleOrderAuto; //cycle order for auto track
            public List<string> CycleOrderCustom;
            public List<string> CycleOrderExternal; //cycle order external
            public List<string> CycleOrderInternal; //cycle order internal
            /// <summary>
            /// The instrument codes share the "2-2-" prefix, which places them in the cockpit group
            /// beside the "2-1-" pilot codes and the "2-3-" quick view codes.
            /// </summary>
            public string Instrument1 = "2-2-0";
            public string Instrument2 = "2-2-1";
            public string Instrument3 = "2-2-2";
            public string Instrument4 = "2-2-3";

            #region Constructor to define camera cycles

            /// <summary>
            /// Field initializers, including those of the view codes declared after this
            /// constructor, run before the constructor body, so every code is already set when it
            /// is added. The lists keep the string references taken here, so assigning a new string
            /// to a field later changes no list.
            /// </summary>
            public CAMERACYCLETYPE()
            {
                CycleOrderInternal = new List<string>();
                CycleOrderExternal = new List<string>();
                CycleOrderAuto = new List<string>();
                CycleOrderCustom = new List<string>();

                // CycleOrderAuto receives 30 codes: the 16 internal ones followed by the 14
                // external ones, in exactly the order used for the two lists built below.
                CycleOrderAuto.Add(PilotClose);
                CycleOrderAuto.Add(PilotPilot);
                CycleOrderAuto.Add(PilotLanding);
                CycleOrderAuto.Add(PilotCopilot);
                CycleOrderAuto.Add(Instrument1);
                CycleOrderAuto.Add(Instrument2);
                CycleOrderAuto.Add(Instrument3);
                CycleOrderAuto.Add(Instrument4);
                CycleOrderAuto.Add(QuickView1);
                CycleOrderAuto.Add(QuickView2);
                CycleOrderAuto.Add(QuickView3);
                CycleOrderAuto.Add(QuickView4);
                CycleOrderAuto.Add(QuickView5);
                CycleOrderAuto.Add(QuickView6);
                CycleOrderAuto.Add(QuickView7);
                CycleOrderAuto.Add(QuickView8);
                CycleOrderAuto.Add(ExtDefault);
                CycleOrderAuto.Add(ExtQuickView1);
                CycleOrderAuto.Add(ExtQuickView2);
                CycleOrderAuto.Add(ExtQuickView3);
                CycleOrderAuto.Add(ExtQuickView4);
                CycleOrderAuto.Add(ExtQuickView5);
                CycleOrderAuto.Add(ExtQuickView6);
                CycleOrderAuto.Add(ExtQuickView7);
                CycleOrderAuto.Add(ExtQuickView8);
                CycleOrderAuto.Add(FreeCameraDrone);
                CycleOrderAuto.Add(FixedExt1);
                CycleOrderAuto.Add(FixedExt2);
                CycleOrderAuto.Add(FixedExt3);
                CycleOrderAuto.Add(FixedExt4);

                // Sixteen cockpit codes: four pilot views, four instrument views and eight quick
                // views.
                CycleOrderInternal.Add(PilotClose);
                CycleOrderInternal.Add(PilotPilot);
                CycleOrderInternal.Add(PilotLanding);
                CycleOrderInternal.Add(PilotCopilot);
                CycleOrderInternal.Add(Instrument1);
                CycleOrderInternal.Add(Instrument2);
                CycleOrderInternal.Add(Instrument3);
                CycleOrderInternal.Add(Instrument4);
                CycleOrderInternal.Add(QuickView1);
                CycleOrderInternal.Add(QuickView2);
                CycleOrderInternal.Add(QuickView3);
                CycleOrderInternal.Add(QuickView4);
                CycleOrderInternal.Add(QuickView5);
                CycleOrderInternal.Add(QuickView6);
                CycleOrderInternal.Add(QuickView7);
                CycleOrderInternal.Add(QuickView8);

                // Fourteen codes: the default external view, eight external quick views, the drone
                // code and four fixed views; the last five begin with "4", the SHOWCASE value, not
                // the EXTERNAL value "3".
                CycleOrderExternal.Add(ExtDefault);
                CycleOrderExternal.Add(ExtQuickView1);
                CycleOrderExternal.Add(ExtQuickView2);
                CycleOrderExternal.Add(ExtQuickView3);
                CycleOrderExternal.Add(ExtQuickView4);
                CycleOrderExternal.Add(ExtQuickView5);
                CycleOrderExternal.Add(ExtQuickView6);
                CycleOrderExternal.Add(ExtQuickView7);
                CycleOrderExternal.Add(ExtQuickView8);
                CycleOrderExternal.Add(FreeCameraDrone);
                CycleOrderExternal.Add(FixedExt1);
                CycleOrderExternal.Add(FixedExt2);
                CycleOrderExternal.Add(FixedExt3);
                CycleOrderExternal.Add(FixedExt4);
            }

            #endregion

            /// <summary>
            /// EXTERNAL, COCKPIT and SHOWCASE hold only the first segment that the full view codes
            /// start with.
            /// </summary>
            public string EXTERNAL = "3";
            public string ExtDefault = "3-0-0";
            public string ExtQuickView1 = "3-4-0";
            public string ExtQuickView2 = "3-4-1";
            public string ExtQuickView3 = "3-4-2";
            public string ExtQuickView4 = "3-4-3";
            public string ExtQuickView5 = "3-4-4";
            public string ExtQuickView6 = "3-4-5";
            public string ExtQuickView7 = "3-4-6";
            public string ExtQuickView8 = "3-4-7";
            public string FixedExt1 = "4-5-0";
            public string FixedExt2 = "4-5-1";
            public string FixedExt3 = "4-5-2";
            public string FixedExt4 = "4-5-3";
            public string FreeCameraDrone = "4-0-0";
            public string COCKPIT = "2";
            public string PilotClose = "2-1-0";
            public string PilotPilot = "2-1-1";
            public string PilotLanding = "2-1-2";
            public string PilotCopilot = "2-1-3";
            public string QuickView1 = "2-3-0";
            public string QuickView2 = "2-3-1";
            public string QuickView3 = "2-3-2";
            public string QuickView4 = "2-3-3";
            public string QuickView5 = "2-3-4";
            public string QuickView6 = "2-3-5";
            public string QuickView7 = "2-3-6";
            public string QuickView8 = "2-3-7";
            public string SHOWCASE = "4";
        }

        #endregion

        /// <summary>
        /// Every member has an explicit value, the members are not in numeric order, and all values
        /// are distinct. A member added without a value takes the previous member's value plus one,
        /// for example 2008 after REQUEST_RecordFlightInfoToLiss, so a new entry needs a check for
        /// collisions.
        /// </summary>
        public enum DATA_REQUESTS_CUSTOM {
            REQUEST_RecordFlightInfo = 10,
            REQUEST_2 = 11,
            REQUEST_3 = 12,
            REQUEST_CreateSnapTag = 2210,
            REQUEST_CreateSnapTag1 = 2211,
            REQUEST_CreateSnapTag2 = 2212,
            REQUEST_CreateSnapTag3 = 2213,
            REQUEST_CreateSnapTag4 = 2214,
            REQUEST_CreateSnapTag5 = 2215,
            REQUEST_CreateSnapTag6 = 2216,
            REQUEST_CreateSnapTag7 = 2217,
            REQUEST_CreateSnapTag8 = 2218,
            REQUEST_CreateSnapTag9 = 2219,
            REQUEST_CreateSnapTag10 = 2220,
            REQUEST_RecordFlightInfoPos = 90,
            REQUEST_RecordFlightInfoPosEx = 92,
            REQUEST_RecordFlightInfoV1Legacy = 93,
            REQUEST_RecordFlightInfoV2 = 94,
            RecordFlightInfoStructV2WithoutSimOnGround = 95,
            REQUEST_RecordFlightInfoPMDG747 = 96,
            REQUEST_RecordFlightInfoDefaultAircraft = 97,
            REQUEST_RecordFlightInfoDefaultAircraftCustomV1 = 102,
            REQUEST_RecordFlightInfoPMDG737 = 98,
            REQUEST_RecordFlightInfoPMDG747PerfMode = 99,
            REQUEST_RecordFlightInfoDefaultAircraftPerfMode = 100,
            REQUEST_RecordFlightInfoPMDG737PerfMode = 101,
            REQUEST_RecordFlightInfoRendering = 103,
            REQUEST_RecordFlightInfoPMDG737Rendering = 104,
            REQUEST_RecordFlightInfoPMDG747Rendering = 105,
            REQUEST_RecordFlightInfoDefaultAircraftCameraEx = 106,
            REQUEST_CUSTOM = 107,
            REQUEST_RecordFlightInfoAI = 108,
            REQUEST_RecordFlightInfoDefaultAircraftNoAltitude = 109,
            REQUEST_RecordFlightInfoInit = 110,
            REQUEST_RecordFlightInternalCameraMSFS = 111,
            REQUEST_RecordFlightInternalZMSFS = 112,
            REQUEST_CreateSnapTagCustom = 9911,
            REQUEST_RecordFlightInfoFenixAircraft = 9980,
            RecordFlightInfoCameraCycle = 9981,
            REQUEST_CreateGhost = 2221,
            REQUEST_RecordFlightInfoGhost = 9982,
            REQUEST_RecordFlightInfoGhostEx = 9983,
            REQUEST_RecordFlightInfoDefaultHeli = 9984,
            REQUEST_RecordFlightInfoReplayEnabled = 9985,
            REQUEST_RecordFlightInfoTest = 9986,
            REQUEST_CreateFBC = 9987,
            REQUEST_RecordFlightInfoFBC = 9988,
            REQUEST_RecordFlightInfoCameraForFBC = 9989,
            REQUEST_RecordFlightInfoFBCLight = 9990,
            REQUEST_RecordFlightInfoOrni = 9991,
            REQUEST_RecordFlightInfoCameraForFBCEx = 9992,
            REQUEST_RecordFlightInfoCameraForFBCEx2 = 9993,
            REQUEST_RecordFlightInfoCameraForFBCEx3 = 9994,
            REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC = 9995,
            REQUEST_RecordFlightInfoKDS = 9996,
            REQUEST_RecordFlightInfoCameraForFBCEx4 = 1997,
            REQUEST_RecordFlightInfoDefaultAircraftCameraFCS = 1999,
            REQUEST_RecordFlightInfoDefaultAircraftWithoutGears = 2000,
            REQUEST_RecordFlightInfoFBCRealP = 2001,
            REQUEST_RecordFlightInfoDefaultAircraftNoPos = 2002,
            REQUEST_RecordFlightInfoFakeRealP = 2003,
            REQUEST_RecordFlightInfoFBCBridge = 2004,
            REQUEST_RecordFlightInfoCLV = 2005,
            REQUEST_EnumerateLiveries = 2006,
            REQUEST_RecordFlightInfoToLiss = 2007,
        }

        /// <summary>
        /// Values are explicit and distinct, with 128 left unused; this enum is a separate
        /// numbering from DATA_REQUESTS_CUSTOM, so the same number in both, such as 94, names
        /// different things without clashing.
        /// </summary>
        public enum DEFINITIONS_CUSTOM {
            RecordFlightInfoStruct = 20,
            RecordFlightInfoStructSet = 21,
            RecordFlightInfoStructSetAI = 22,
            RecordFlightInfoStructPos = 70,
            RecordFlightInfoStructPosEx = 71,
            RecordFlightInfoStructV1Legacy = 72,
            RecordFlightInfoStructV2 = 73,
            RecordFlightInfoStructV2WithoutSimOnGround = 74,
            RecordFlightInfoStructPos1 = 94,
            RecordFlightInfoStructPos2 = 95,
            RecordFlightInfoStructPos3 = 96,
            RecordFlightInfoStructPos4 = 97,
            RecordFlightInfoStructPos5 = 98,
            RecordFlightInfoStructPos6 = 99,
            RecordFlightInfoStructPMDG747 = 100,
            RecordFlightInfoStructDefaultAircraft = 101,
            RecordFlightInfoStructDefaultAircraftCustomV1 = 106,
            RecordFlightInfoStructPMDG737 = 102,
            RecordFlightInfoStructPMDG747PerfMode = 103,
            RecordFlightInfoStructDefaultAircraftPerfMode = 104,
            RecordFlightInfoStructPMDG737PerfMode = 105,
            RecordFlightInfoStructRendering = 107,
            RecordFlightInfoStructPMDG737Rendering = 108,
            RecordFlightInfoStructPMDG747Rendering = 109,
            RecordFlightInfoStructDefaultAircraftCameraEx = 110,
            Init = 111,
            RecordFlightInfoStructAI = 112,
            RecordFlightInfoStructDefaultAircraftNoAltitude = 113,
            RecordFlightInfoStructInit = 114,
            RecordFlightInternalCameraMSFS = 115,
            RecordFlightInternalZMSFS = 116,
            RecordFlightInfoStructFenixAircraft = 117,
            RecordFlightInfoStructCameraCycle = 118,
            RecordFlightInfoStructGhost = 119,
            RecordFlightInfoStructGhostEx = 120,
            RecordFlightInfoStructDefaultHeli = 121,
            RecordFlightInfoStructIsReplayEnabled = 122,
            RecordFlightInfoStructTest = 123,
            RecordFlightInfoStructFBC = 124,
            RecordFlightInternalCameraMSFSForFBC = 125,
            RecordFlightInfoStructFBCLight = 126,
            RecordFlightInfoStructOrni = 127,
            RecordFlightInternalCameraMSFSForFBCEx = 129,
            RecordFlightInternalCameraMSFSForFBCEx2 = 130,
            RecordFlightInternalCameraMSFSForFBCEx3 = 131,
            RecordFlightInfoStructDefaultAircraftCameraExFBC = 132,
            RecordFlightInfoStructKDS = 133,
            RecordFlightInternalCameraMSFSForFBCEx4 = 134,
            RecordFlightInfoStructDefaultAircraftCameraFCS = 135,
            RecordFlightInfoStructDefaultAircraftWithoutGears = 136,
            RecordFlightInfoStructFBCRealP = 137,
            RecordFlightInfoStructDefaultAircraftNoPos = 138,
            RecordFlightInfoStructFakeRealP = 139,
            RecordFlightInfoStructFBCBridge = 140,
            RecordFlightInfoStructCLV = 141,
            RecordFlightInfoStructToLiss = 142,
        }

        /// <summary>
        /// No explicit values, so the members take 0 to 5 in declaration order; inserting or
        /// reordering members renumbers every member after the change.
        /// </summary>
        public enum Optional_Frame_AttachedEvent {
            DYNAMICTEXT,
            CHANGECAMERA,
            PAUSETIME,
            ALTITUDEOFFSET,
            LANDINGGEARS,
            HIGHLIGHT,
        }

        /// <summary>
        /// Also numbered 0 to 5 by position; AUTO is 0 and therefore the default value of any
        /// CAMERACYCLE field that is never assigned.
        /// </summary>
        public enum CAMERACYCLE {
            AUTO,
            EXT,
            INT,
            CUSTOM,
            MANUALEXT,
            MANUALINT
        }

        /// <summary>
        /// A private pair of instants; nothing in this file requires EndTime to be later than
        /// StartTime.
        /// </summary>
        private struct HighlightWindow {
            public DateTime StartTime;
            public DateTime EndTime;
        }

        /// <summary>
        /// Walks the recorded entries in the order of a stack built from sortedHash and hands each
        /// entry and its successor to AMPEx, which adds entries to a clone of the flight table; the
        /// clone then replaces the table and every collection derived from it. isNormalS and the
        /// data type string go to AMPEx unchanged, and the method always returns true.
        /// </summary>
        public bool IPs(int targetFrameRateValue, bool isNormalS)
        {
            // A Stack built from a collection pushes the items in that collection's order, so
            // enumerating it or calling ToArray yields sortedHash's entries reversed; the foreach
            // and tempStack share that order, so tempStack[i + 1] is the entry after the i-th
            // pair.
            tableFlightInfoInterpolate = new Stack(sortedHash);
            double frameValue = 1000 / FrameValue;
            // 1000 and targetFrameRateValue are both int, so this is integer division: a target of
            // 60 gives 16 and 30 gives 33.
            double frameValue2 = 1000 / targetFrameRateValue;
            double value_Ip;

            // Relative increase from the recorded rate to the target rate: a recorded rate of 20
            // and a target of 60 give (60 - 20) / 20 = 2.
            value_Ip = (double)(targetFrameRateValue - FrameValue) / FrameValue;
            var num2 = 0;
            // Shallow clone: AMPEx writes new entries here while the loop reads the stack
            // snapshot, so the collection being enumerated is never changed during the walk.
            var dtemp = (Hashtable)flightinfoHash.tableFlightInfo._hashTable.Clone();
            var tempStack = tableFlightInfoInterpolate.ToArray();
            new DictionaryEntry(null, null);
            // When AMPEx returns false, the next iteration only resets state and advances num2, so
            // the successor it was given is skipped as the start of a pair.
            var state = true;
            foreach (DictionaryEntry pair in tableFlightInfoInterpolate)
                if (state)
                {
                    // num2 now indexes pair's successor in tempStack; the final entry has no
                    // successor, so the loop stops there.
                    num2++;
                    if (num2 == tableFlightInfoInterpolate.Count) break;
                    var de = (DictionaryEntry)tempStack.GetValue(num2);
                    // A default DictionaryEntry has a null key, and reaching one ends the walk.
                    if (de.Key == null)
                        break;
                    if (flightinfoHash.FCRType == "KML")
                    {
                        // Neighbour indexes one before pair's successor and two after it, so num2
                        // = 1 gives 0 and 3; clamping to 0 and to the last index keeps the
                        // GetValue calls inside the array near either end.
                        var previousItem1 = 0;
                        var nextPoint1 = num2 + 2;
                        previousItem1 = num2 - 1;
                        if (nextPoint1 > tempStack.Length - 1) nextPoint1 = tempStack.Length - 1;
                        if (previousItem1 < 0) previousItem1 = 0;
                        var tempAdjust1 = (DictionaryEntry)tempStack.GetValue(nextPoint1);
                        var prevItem1 = (DictionaryEntry)tempStack.GetValue(previousItem1);

                        state = AMPEx(pair, de, dtemp, value_Ip, frameValue2, targetFrameRateValue, isNormalS,
                            flightinfoHash.FCRType);
                    }
                    else
                    {
                        var previousItem1 = 0;
                        var nextPoint1 = num2 + 2;
                        previousItem1 = num2 - 1;
                        if (nextPoint1 > tempStack.Length - 1) nextPoint1 = tempStack.Length - 1;
                        if (previousItem1 < 0) previousItem1 = 0;
                        var tempAdjust1 = (DictionaryEntry)tempStack.GetValue(nextPoint1);
                        var prevItem1 = (DictionaryEntry)tempStack.GetValue(previousItem1);

                        state = AMPEx(pair, de, dtemp, value_Ip, frameValue2, targetFrameRateValue, isNormalS,
                            flightinfoHash.FCRType);
                    }
                }
                else
                {
                    state = true;
                    num2++;
                }

            // Order matters: sortedHash is rebuilt from the enlarged clone first, the stack is
            // then taken from it and the ArrayList from the stack, so tableFlightInfoClonePerf
            // ends up in the stack's order, which is the order CuteReplay walks;
            // tableFlightInitCount becomes the new entry count.
            sortedHash = new SortedList(dtemp, reverseComparer);

            tableFlightInfoClone = new Stack(sortedHash);
            tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
            tableFlightInitCount = dtemp.Count;
            tableFlightInfoClonePerf.ToArray();
            // The clone becomes the live table only after all derived collections have been built
            // from it.
            flightinfoHash.tableFlightInfo._hashTable = dtemp;
            return true;
        }

        /// <summary>
        /// Maps value into [min, max) by shifting to a zero base, taking the remainder and shifting
        /// back. C# % keeps the sign of the dividend, so the loop adds the span to lift negative
        /// results: Wrap(370, 360) is 10, Wrap(-30, 360) is 330 and Wrap(190, 180, -180) is -170.
        /// When max equals min the span is zero and min is returned.
        /// </summary>
        public static double Wrap(double value, double max, double min = 0)
        {
            value = value - min;
            max = max - min;
            if (max != 0)
            {
                value %= max;
                value += min;
                while (value < min) value += max;
                return value;
            }

            return min;
        }


        /// <summary>
        /// Derives the motion fields of one point from the next point: forward speed from DAndV,
        /// pitch from climb over distance, heading from bearing, and bank from the heading change
        /// since prevItem. Only a is modified; b1 carries nextPoint's key and value as given, and
        /// a1 pairs the original key with the modified value.
        /// </summary>
        private void AdjustPoints(DictionaryEntry aRecordFlightInfoStruct, DictionaryEntry nextPoint,
            out DictionaryEntry a1, out DictionaryEntry b1, DictionaryEntry prevItem)
        {
            var a = (RecordFlightInfoStruct)aRecordFlightInfoStruct.Value;
            var b = (RecordFlightInfoStruct)nextPoint.Value;

            // SDistance adds this average altitude to the Earth radius, so the distance is
            // measured along an arc at that height.
            var aveAlt = (a.altitude + b.altitude) / 2;
            KeyValuePair<double, double> dAndV;
            dAndV = DAndV(aRecordFlightInfoStruct, nextPoint, aveAlt);
            // All speed goes on the body Z axis; 3.28083989501312 is feet per metre, so a DAndV
            // speed of 100 per second becomes about 328.08.
            a.velocityBodyX = 0;
            a.velocityBodyY = 0;
            a.velocityBodyZ = dAndV.Value * 3.28083989501312;
            // 0.3048 is metres per foot, so a 100-unit altitude difference becomes 30.48 before it
            // is compared with the distance.
            var altChange = (b.altitude - a.altitude) * 0.3048;

            // Negated, so a climb gives a negative pitch: 100 ahead and 10 up gives about -5.71.
            a.pitch = -approximatePitch(dAndV.Key, altChange);

            double result;

            result = bearing(a, b);


            a.heading = result;
            // prevItem must carry a DateTime key; DateTime.MinValue marks that no previous point
            // exists, which leaves the bank at zero.
            if ((DateTime)prevItem.Key == DateTime.MinValue)
            {
                a.bank = 0;
            }
            else
            {
                // Bank is 25 degrees for every 45 degrees of heading change, capped at 25 and
                // signed like the change: a change of 18 gives 10, and a change of -90 gives -25.
                var difference = HDGChange(((RecordFlightInfoStruct)prevItem.Value).heading, a.heading);
                a.bank = Math.Min(Math.Abs(difference) / 45 * 25, 25) * Math.Sign(difference);
            }


            // All four engine combustion flags are forced on for the adjusted point.
            a.engComb = true;
            a.eng2Comb = true;
            a.eng3Comb = true;
            a.eng4Comb = true;
            a1 = new DictionaryEntry(aRecordFlightInfoStruct.Key, a);
            b1 = new DictionaryEntry(nextPoint.Key, b);
        }

        /// <summary>
        /// Returns currentHeading minus targetHeading folded into [-180, 180) for headings within
        /// one turn of each other. Current 10 and target 350: current becomes 370, the difference
        /// is 20, and 20 is returned. Current 350 and target 10: the difference 340 is not below
        /// 180, so -20 is returned.
        /// </summary>
        private double HDGChange(double currentHeading, double targetHeading)
        {
            if (currentHeading < targetHeading) currentHeading += 360;

            var difference = currentHeading - targetHeading;

            if (difference < 180)
                return difference;
            return -360 + difference;
        }

        /// <summary>
        /// Initial great-circle bearing from start to end in degrees; Atan2 gives a range of -180
        /// to 180 rather than 0 to 360. Due north gives 0, due east along the equator gives 90, and
        /// due west gives -90.
        /// </summary>
        private double bearing(RecordFlightInfoStruct startPosition, RecordFlightInfoStruct endPosition)
        {
            var startLat = startPosition.latitude * Math.PI / 180;
            var startLong = startPosition.longitude * Math.PI / 180;
            var endLat = endPosition.latitude * Math.PI / 180;
            var endLong = endPosition.longitude * Math.PI / 180;
            var dLon = endLong - startLong;
            var y = Math.Sin(dLon) * Math.Cos(endLat);
            var x = Math.Cos(startLat) * Math.Sin(endLat) - Math.Sin(startLat) * Math.Cos(endLat) * Math.Cos(dLon);
            return Math.Atan2(y, x) * 180 / Math.PI + 0;
        }


        /// <summary>
        /// Pitch in degrees from horizontal distance and climb, both in the same unit. For example,
        /// 100 m ahead and 10 m up gives about 5.71. With zero distance the result is ±90, and it
        /// is 0 when the climb is also zero.
        /// </summary>
        private double approximatePitch(double distance, double dalt)
        {
            return (distance > 0 ? Math.Atan(dalt / distance) :
                dalt > 0 ? Math.PI * 0.5 : dalt < 0 ? -Math.PI * 0.5 : 0) * 180 / Math.PI;
        }

        /// <summary>
        /// Haversine distance between the two entries' positions on a sphere whose radius is
        /// 6378137, the WGS 84 equatorial radius in metres, plus averageAltitude. One degree of
        /// longitude along the equator at zero altitude gives about 111,319.
        /// </summary>
        private double SDistance(DictionaryEntry aRecordFlightInfoStruct, DictionaryEntry nextPoint,
            double averageAltitude)
        {
            var radiusEarth = 6378137.0;
            var a = (RecordFlightInfoStruct)aRecordFlightInfoStruct.Value;
            var b = (RecordFlightInfoStruct)nextPoint.Value;
            var r = radiusEarth + averageAltitude;
            var lat1 = a.latitude * Math.PI / 180;
            var lat2 = b.latitude * Math.PI / 180;
            var dLat = (b.latitude - a.latitude) * Math.PI / 180;
            var dLon = (b.longitude - a.longitude) * Math.PI / 180;

            var aa = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                     Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var c = 2 * Math.Atan2(Math.Sqrt(aa), Math.Sqrt(1 - aa));
            return r * c;
        }

        /// <summary>
        /// Key is the SDistance result and Value is that distance divided by the seconds from the
        /// first key to the second: 111,319 over 1,000 seconds gives about 111.3. Both keys must be
        /// DateTime. Equal keys give Infinity, or NaN when the distance is also zero, and a later
        /// first key gives a negative speed.
        /// </summary>
        private KeyValuePair<double, double> DAndV(DictionaryEntry aRecordFlightInfoStruct, DictionaryEntry nextPoint,
            double averageAltitude)
        {
            var c = SDistance(aRecordFlightInfoStruct, nextPoint, averageAltitude);
            var timeDiff = (((DateTime)nextPoint.Key) - (DateTime)aRecordFlightInfoStruct.Key).TotalMilliseconds / 1000;
            return new KeyValuePair<double, double>(c, c / timeDiff);
        }

        /// <summary>
        /// Works like IPs, but the ratio handed to AMP is measured over each second of the
        /// recording instead of taken from FrameValue. AMP also receives a reference entry about
        /// one second ahead and the latitude, longitude, ground altitude, altitude and time
        /// differences to it. Rebuilds the same derived collections as IPs and always returns true.
        /// </summary>
        public bool IPsEx(int targetFrameRateValue)
        {
            tableFlightInfoInterpolate = new Stack(sortedHash);
            double frameValue = 1000 / FrameValue;
            double frameValue2 = 1000 / targetFrameRateValue;
            // This ratio is replaced on the first iteration, because oneSecondAfterItem starts
            // empty and the per-second scan below then always runs.
            var value_Ip = frameValue / frameValue2;
            var num2 = 0;
            var dtemp = (Hashtable)flightinfoHash.tableFlightInfo._hashTable.Clone();
            var tempStack = tableFlightInfoInterpolate.ToArray();
            int num3;

            // Reference entry about one second after the current pair; a null key means the scan
            // below must search for it again.
            var oneSecondAfterItem = new DictionaryEntry(null, null);
            var state = true;

            double latDelta = 0, lonDelta = 0;
            // TimeSpan.MinValue stays until some reference is found. When a scan finds nothing,
            // the deltas keep their earlier values, but the reference key stays null, so no AMP
            // call receives them.
            var dateTimeDelta = TimeSpan.MinValue;
            double gDelta = 0, alDelta = 0;
            foreach (DictionaryEntry pair in tableFlightInfoInterpolate)
            {
                if (oneSecondAfterItem.Key == null)
                {
                    num3 = 0;
                    // Scans from the start of the stack for the first entry at least one second
                    // after pair. num3 ends as the count of entries from pair up to it, which serves
                    // as the local frames per second.
                    foreach (DictionaryEntry de in tableFlightInfoInterpolate)
                    {
                        if (((DateTime)de.Key - (DateTime)pair.Key) >= TimeSpan.FromSeconds(1))
                        {
                            oneSecondAfterItem = de;
                            latDelta = ((RecordFlightInfoStruct)de.Value).latitude -
                                       ((RecordFlightInfoStruct)pair.Value).latitude;
                            lonDelta = ((RecordFlightInfoStruct)de.Value).longitude -
                                       ((RecordFlightInfoStruct)pair.Value).longitude;
                            dateTimeDelta = (DateTime)de.Key - (DateTime)pair.Key;
                            gDelta = ((RecordFlightInfoStruct)de.Value).groundAltitude -
                                     ((RecordFlightInfoStruct)pair.Value).groundAltitude;
                            alDelta = ((RecordFlightInfoStruct)de.Value).altitude -
                                      ((RecordFlightInfoStruct)pair.Value).altitude;
                            break;
                        }

                        if ((DateTime)de.Key >= (DateTime)pair.Key) num3++;
                    }

                    // Both operands are int, so this is integer division: 20 entries in the second
                    // give 50, and with a target of 60, frameValue2 is 16 and value_Ip is 50 / 16
                    // = 3.125. num3 must be positive here, because an int division by zero throws
                    // DivideByZeroException.
                    double frameValue1 = 1000 / num3;
                    frameValue2 = 1000 / targetFrameRateValue;
                    value_Ip = frameValue1 / frameValue2;
                }

                if (state)
                {
                    // As in IPs, de is pair's successor in the same stack order, and the final
                    // entry never starts a pair.
                    num2++;
                    if (num2 == tableFlightInfoInterpolate.Count) break;
                    var de = (DictionaryEntry)tempStack.GetValue(num2);
                    if (de.Key == null)
                        break;
                    // Interpolation only happens while the next entry has not passed the reference
                    // item. Once it reaches that point, the reference is cleared so the next pass
                    // measures a fresh second.
                    if (oneSecondAfterItem.Key != null && (DateTime)de.Key <= (DateTime)oneSecondAfterItem.Key)
                    {
                        // AMP receives the successor, the reference entry and the
                        // pair-to-reference deltas; its result decides, as in IPs, whether the
                        // successor is skipped as the next pair start.
                        state = AMP(pair, de, dtemp, value_Ip, frameValue2, oneSecondAfterItem, latDelta, lonDelta,
                            dateTimeDelta, gDelta, alDelta);
                        if ((DateTime)de.Key == (DateTime)oneSecondAfterItem.Key)
                            oneSecondAfterItem = new DictionaryEntry(null, null);
                    }
                    else
                    {
                        // A successor past the reference, or a scan that found no reference, means
                        // no interpolation for this pair, and the next iteration rescans from its
                        // own pair.
                        oneSecondAfterItem = new DictionaryEntry(null, null);
                    }
                }
                else
                {
                    state = true;
                    num2++;
                }
            }

            // Same rebuild order as in IPs, so tableFlightInfoClonePerf again ends up in stack
            // order.
            sortedHash = new SortedList(dtemp, reverseComparer);

            tableFlightInfoClone = new Stack(sortedHash);
            tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
            tableFlightInitCount = dtemp.Count;
            tableFlightInfoClonePerf.ToArray();
            flightinfoHash.tableFlightInfo._hashTable = dtemp;
            return true;
        }

        public void CuteReplay(double cutReplayStartIndex, double cutReplayEndIndex, DateTime cutReplayStartDateTime,
            DateTime cutReplayEndDateTime)
        {
            // Calls RemoveItemToPlay for each entry of tableFlightInfoClonePerf whose time lies in
            // the given range, with both ends inclusive.
            for (var it = 0; it < tableFlightInfoClonePerf.Count; it++)
                try
                {
                    // Any exception from the cast or the removal is swallowed, so one failing
                    // entry does not stop the loop over the rest.
                    var k = (DateTime)((DictionaryEntry)tableFlightInfoClonePerf[it]).Key;
                    // The start is cut to its whole second and the end is stretched to millisecond
                    // 999 of its second: a start of 12:00:05.400 becomes 12:00:05.000 and an end
                    // of 12:00:07.200 becomes 12:00:07.999, so an entry at 12:00:07.950 is
                    // removed. Recomputing on each pass yields the same values after the first.
                    cutReplayStartDateTime = new DateTime(cutReplayStartDateTime.Year, cutReplayStartDateTime.Month,
                        cutReplayStartDateTime.Day, cutReplayStartDateTime.Hour, cutReplayStartDateTime.Minute,
                        cutReplayStartDateTime.Second, 0);
                    cutReplayEndDateTime = new DateTime(cutReplayEndDateTime.Year, cutReplayEndDateTime.Month,
                        cutReplayEndDateTime.Day, cutReplayEndDateTime.Hour, cutReplayEndDateTime.Minute,
                        cutReplayEndDateTime.Second, 999);
                    if (!(k < cutReplayStartDateTime) && !(k > cutReplayEndDateTime)) RemoveItemToPlay(k);
                }
                catch (Exception)
                {
                }
        }


        /// <summary>
        /// Linear interpolation: num3 of 0 returns v1, 1 returns v2, and dk(10, 20, 0.25) is 12.5;
        /// values outside 0 to 1 extrapolate.
        /// </summary>
        internal static double dk(double v1, double v2, double num3)
        {
            return v1 + (v2 - v1) * num3;
        }

        /// <summary>
        /// Moves prev only smoothFactor of the way toward the interpolated point: dm(10, 20, 0.5)
        /// targets 15 and returns 10 + 5 * 0.15 = 10.75. A smoothFactor of 1 gives the dk result,
        /// and 0 returns prev unchanged.
        /// </summary>
        internal static double dm(double prev, double next, double t2, double smoothFactor = 0.15)
        {
            var target = dk(prev, next, t2);
            return prev + (target - prev) * smoothFactor;
        }
    }
}
