/*
 * Declares fixed-layout value types, nested in the RecordFlightInfo partial class, that hold
 * aircraft state snapshots as flat runs of doubles, bools, one uint and inline 256-byte ANSI text.
 * Each struct uses sequential layout with Pack=1, so a raw block marshalled into one (for example
 * with Marshal.PtrToStructure) is read strictly in declaration order with no padding, and each
 * field's byte offset is the sum of the sizes declared before it. Bool fields use default
 * marshalling as 4-byte Win32 BOOLs, so the unmanaged size that Marshal.SizeOf reports differs
 * from the managed size. The structs carry no methods and no shared state; they differ only in
 * which fields they include, from a three-double attitude record up to aircraft and helicopter
 * records of a few hundred fields. Adding, removing or reordering any field shifts every later
 * offset and changes which incoming value lands in which field. [Serializable] also lets these
 * types pass through .NET binary serialization.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// 数据解析结构体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructDefaultAircraftPerfMode
        {
            /// <summary>
            /// Seven control-position doubles open the record at offsets 0 through 48. Because each
            /// double takes 8 bytes and Pack=1 adds no padding, latitude then starts at byte 56 and
            /// heading at 96.
            /// </summary>
            public double YOKEYPOSITION;   //SET_YOKEYPOSITION
            public double YOKEXPOSITION;
            public double RUDDERPEDALPOSITION;   //SET_RUDDERPEDALPOSITION
            public double RUDDERPOSITION;   //SET_RUDDERPOSITION
            public double ELEVATORPOSITION;   //SET_ELEVATORPOSITION
            public double AILERONPOSITION;   //SET_AILERONPOSITION
            public double ELEVTRIMPOSITION;   //SET_ELEVTRIMPOSITION

            /////////////////////////飞机位置状态部分////////////////////////////////////////////
            public double latitude;          //纬度
            public double longitude;         //经度
            public double altitude;          //高度
            public double pitch;             //俯仰
            public double bank;              //倾斜
            public double heading;           //航向
            /// <summary>
            /// As a bool this marshals as a 4-byte BOOL, so any nonzero 32-bit value reads as true
            /// and zero as false. It spans bytes 104 to 108, which places parkingBrakes at 108
            /// instead of the 112 an 8-byte field would give.
            /// </summary>
            public bool landGear;           //1起落架放下，0起落架收起
            public double parkingBrakes;     //停机刹车

            /// <summary>
            /// spoilerLevPercent sits at offset 116, and the throttle lever doubles that follow sit
            /// at 124, 132, 140 and 148.
            /// </summary>
            public double spoilerLevPercent;//SPOILERS LEVER POSITION
            /// <summary>
            /// Only this layout carries throttleLevPos1 to throttleLevPos4. In the struct without
            /// gears and in the helicopter struct, fuelCenter1 therefore starts 32 bytes earlier,
            /// at 124 instead of 156.
            /// </summary>
            public double throttleLevPos1;//THROTTLE LEVER POSITION:1 0-100
            public double throttleLevPos2;//THROTTLE LEVER POSITION:2 0-100
            public double throttleLevPos3;//THROTTLE LEVER POSITION:3 0-100
            public double throttleLevPos4;//THROTTLE LEVER POSITION:4 0-100

            /////////////////////////飞机技术状态部分////////////////////////////////////////////
            public double fuelCenter1;
            /// <summary>
            /// fuelCenter1 through fuelExternal2 are eleven consecutive doubles, 88 bytes, running
            /// from offset 156 to 244 here. A second eleven-field group with names ending in qty
            /// appears near the end of the record in the same tank order, and it occupies its own
            /// separate offsets.
            /// </summary>
            public double fuelCenter2;
            public double fuelCenter3;
            public double fuelLeftMain;
            public double fuelLeftAux;
            public double fuelLeftTip;
            public double fuelRightMain;
            public double fuelRightAux;
            public double fuelRightTip;
            public double fuelExternal1;
            public double fuelExternal2;
            /// <summary>
            /// ByValTStr with SizeConst 256 embeds the text inline as a fixed 256-byte
            /// single-byte-character buffer rather than a pointer. The null terminator counts
            /// within those 256 bytes, so at most 255 characters fit. Here the buffer spans offsets
            /// 244 to 500, so flapsPerc begins at 500.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String title;            //飞机类型
            public double flapsPerc;        //FLAPS HANDLE PERCENT
            /// <summary>
            /// IsSimOnGround and SmokeEnabled are back-to-back 4-byte BOOL slots at 508 and 512.
            /// That puts GearLeft at 516, which is not a multiple of 8; Pack=1 allows this without
            /// inserting padding.
            /// </summary>
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            //起落架轮状态
            public double GearLeft;
            /// <summary>
            /// The three gear doubles run left, right, center at 516, 524 and 532. The helicopter
            /// layout keeps this block, while the struct without gears leaves it out.
            /// </summary>
            public double GearRight;
            public double GearCenter;

            //出口状态
            public double Exit1;  //出口状态
            /// <summary>
            /// Exit1 to Exit4 sit at 540, 548, 556 and 564, so flapsIndex follows at 572. The
            /// 4-byte spoilerArmed flag then pushes ADF1 to 584.
            /// </summary>
            public double Exit2;  //出口状态
            public double Exit3;  //出口状态
            public double Exit4;  //出口状态

            public double flapsIndex;
            public bool spoilerArmed;

            //无线电导航部分
            public double ADF1;
            /// <summary>
            /// The radio group mixes types. The ADF, ADFEXT and XNPDR values are doubles;
            /// InnerMarker, MiddleMarker and OuterMarker are 4-byte BOOLs at 624, 628 and 632; COM1
            /// resumes doubles at 636.
            /// </summary>
            public double ADF2;
            public double ADFEXT1;
            public double ADFEXT2;
            public double XNPDR;            //应答机
            public bool InnerMarker;
            public bool MiddleMarker;
            public bool OuterMarker;
            /// <summary>
            /// COM1 through OBS2 are ten consecutive doubles from 636 to 716. CONCORDENOSE then
            /// fills 716 to 724, just before the light flags.
            /// </summary>
            public double COM1;
            public double COM2;
            public double COMSTANDBY1;
            public double COMSTANDBY2;
            public double NAV1;
            public double NAV2;
            public double NAVSTANDBY1;
            public double NAVSTANDBY2;
            public double OBS1;
            public double OBS2;
            public double CONCORDENOSE;

            //灯光部分
            public bool LStrobe;
            /// <summary>
            /// The ten light flags, LStrobe through LCabin, are consecutive 4-byte BOOLs covering
            /// 40 bytes from 724 to 764. engPropellerLev therefore starts at 764.
            /// </summary>
            public bool LPanel;
            public bool LLanding;
            public bool LTaxi;
            public bool LBeacon;
            public bool LNav;
            public bool LLogo;
            public bool LWing;
            public bool LReco;
            public bool LCabin;

            /// <summary>
            /// The engine 1 propeller and mixture levers sit here, ahead of the per-engine blocks.
            /// The matching engine 2 to 4 levers appear much later, after the comb flags, so
            /// engine-indexed loops cannot assume a fixed stride between engines.
            /// </summary>
            public double engPropellerLev; //螺旋桨调节手柄位置（Engine 1）
            public double engMixtureLev; //混合气手柄位置（Engine 1）
            public double propRPM;

            /// <summary>
            /// The engine 1 flags here have unnumbered names, while eng2Comb to eng4Comb come only
            /// after the N2 block. engGen and the later eng1Gen are distinct fields at distinct
            /// offsets, so a value read into one never appears in the other.
            /// </summary>
            public bool engComb;          //引擎1状态（是否工作）
            public bool engStarter;         //引擎1点火器是否处于开启状态
            public bool engGen;             //引擎1发电机是否处于开启状态
            /// <summary>
            /// eng1ThrottleP to eng4ThrottleP are separate slots from throttleLevPos1 to
            /// throttleLevPos4 near the top of the struct. Each set is filled from its own position
            /// in the block.
            /// </summary>
            public double eng1ThrottleP;  //引擎1油门状态
            public double eng2ThrottleP;  //引擎2油门状态
            public double eng3ThrottleP;  //引擎3油门状态
            public double eng4ThrottleP;  //引擎4油门状态
            /// <summary>
            /// The four N1 doubles are followed by the four N2 doubles. The two blank lines between
            /// them have no effect on layout; only declaration order counts.
            /// </summary>
            public double eng1TurbEngN1;  //引擎1涡轮风扇的转速
            public double eng2TurbEngN1;  //引擎2涡轮风扇的转速
            public double eng3TurbEngN1;  //引擎3涡轮风扇的转速
            public double eng4TurbEngN1;  //引擎4涡轮风扇的转速


            public double eng1TurbEngN2;  //引擎1核心引擎的转速
            public double eng2TurbEngN2;  //引擎2核心引擎的转速
            public double eng3TurbEngN2;  //引擎3核心引擎的转速
            public double eng4TurbEngN2;  //引擎4核心引擎的转速
            /// <summary>
            /// Only engines 2 to 4 get numbered comb flags here, since the engine 1 flag is engComb
            /// further up.
            /// </summary>
            public bool eng2Comb;           //引擎2状态（是否工作）
            public bool eng3Comb;           //引擎3状态（是否工作）
            public bool eng4Comb;           //引擎4状态（是否工作）
            public double eng2MixtureLev;  //混合气手柄位置（Engine 2）
            public double eng3MixtureLev;  //混合气手柄位置（Engine 3）
            public double eng4MixtureLev;  //混合气手柄位置（Engine 4）
            public double eng2PropellerLev;  //螺旋桨调节手柄位置（Engine 2）
            public double eng3PropellerLev;  //螺旋桨调节手柄位置（Engine 3）
            public double eng4PropellerLev;  //螺旋桨调节手柄位置（Engine 4）
            public double eng1ExGasTemp;  //引擎1排气温度
            public double eng2ExGasTemp;  //引擎2排气温度
            public double eng3ExGasTemp;  //引擎3排气温度
            public double eng4ExGasTemp;  //引擎4排气温度
            /// <summary>
            /// The starter flags are declared in the order engine 3, engine 4, engine 2. The
            /// declaration order, not the digit in each name, decides which incoming 4-byte slot
            /// each field receives, so renaming these fields alone would not change the mapping.
            /// </summary>
            public bool eng3Starter;        //引擎3点火器是否处于开启状态
            public bool eng4Starter;        //引擎4点火器是否处于开启状态
            public bool eng2Starter;        //引擎2点火器是否处于开启状态
            public double eng1OilTemp;  //引擎1滑油温度
            public double eng2OilTemp;  //引擎2滑油温度
            public double eng3OilTemp;  //引擎3滑油温度
            public double eng4OilTemp;  //引擎4滑油温度
            /// <summary>
            /// These four generator flags are 4-byte BOOLs placed after the oil temperature
            /// doubles. They are independent of engGen above.
            /// </summary>
            public bool eng1Gen;             //引擎1发电机是否处于开启状态
            public bool eng2Gen;             //引擎2发电机是否处于开启状态
            public bool eng3Gen;             //引擎3发电机是否处于开启状态
            public bool eng4Gen;             //引擎4发电机是否处于开启状态
            public double eng1FP;
            public double eng2FP;
            public double eng3FP;
            public double eng4FP;
            public double eng1Cowl;  //引擎1机罩门开度
            public double eng2Cowl;  //引擎2机罩门开度
            public double eng3Cowl;  //引擎3机罩门开度
            public double eng4Cowl;  //引擎4机罩门开度
            /// <summary>
            /// The four primer flags break the run of doubles with 16 bytes of BOOLs. This shifts
            /// every following double by 4-byte multiples rather than 8.
            /// </summary>
            public bool eng1Primer;          //引擎1是否处于喷射状态
            public bool eng2Primer;          //引擎2是否处于喷射状态
            public bool eng3Primer;          //引擎3是否处于喷射状态
            public bool eng4Primer;          //引擎4是否处于喷射状态
            public double eng1Manif;  //引擎1歧管
            public double eng2Manif;  //引擎2歧管
            public double eng3Manif;  //引擎3歧管
            public double eng4Manif;  //引擎4歧管
            public double eng1AlternateAir;  //引擎1备用空气开度
            public double eng2AlternateAir;  //引擎2备用空气开度
            public double eng3AlternateAir;  //引擎3备用空气开度
            public double eng4AlternateAir;  //引擎4备用空气开度
            public double eng1Coolant;  //引擎1散热液温度
            public double eng2Coolant;  //引擎2散热液温度
            public double eng3Coolant;  //引擎3散热液温度
            public double eng4Coolant;  //引擎4散热液温度
            public double eng1InletTemp;  //引擎1进气温度
            public double eng2InletTemp;  //引擎2进气温度
            public double eng3InletTemp;  //引擎3进气温度
            public double eng4InletTemp;  //引擎4进气温度
            public double eng1CylTemp;  //引擎1汽缸温度
            public double eng2CylTemp;  //引擎2汽缸温度
            public double eng3CylTemp;  //引擎3汽缸温度
            public double eng4CylTemp;  //引擎4汽缸温度
            public double eng1RadTemp;  //引擎1散热器温度
            public double eng2RadTemp;  //引擎2散热器温度
            public double eng3RadTemp;  //引擎3散热器温度
            public double eng4RadTemp;  //引擎4散热器温度
            public double eng1FuelFlow;  //引擎1燃油流通量
            public double eng2FuelFlow;  //引擎2燃油流通量
            public double eng3FuelFlow;  //引擎3燃油流通量
            public double eng4FuelFlow;  //引擎4燃油流通量
            public double eng1CarbTemp;  //引擎1化油器温度
            public double eng2CarbTemp;  //引擎2化油器温度
            public double eng3CarbTemp;  //引擎3化油器温度
            public double eng4CarbTemp;  //引擎4化油器温度
            public double eng1MixRatio;  //引擎1混合气比例
            public double eng2MixRatio;  //引擎2混合气比例
            public double eng3MixRatio;  //引擎3混合气比例
            public double eng4MixRatio;  //引擎4混合气比例
            public double eng1N1Correct;  //引擎1相对于N1的速度（Rpm）
            public double eng2N1Correct;  //引擎2相对于N1的速度（Rpm）
            public double eng3N1Correct;  //引擎3相对于N1的速度（Rpm）
            public double eng4N1Correct;  //引擎4相对于N1的速度（Rpm）
            public double eng1N2Correct;  //引擎1相对于N2的速度（Rpm）
            public double eng2N2Correct;  //引擎2相对于N2的速度（Rpm）
            public double eng3N2Correct;  //引擎3相对于N2的速度（Rpm）
            public double eng4N2Correct;  //引擎4相对于N2的速度（Rpm）
            public double eng1FFCorrect;  //引擎1相对于燃油流量速度（Pph）
            public double eng2FFCorrect;  //引擎2相对于燃油流速率（Pph）
            public double eng3FFCorrect;  //引擎3相对于燃油流速率（Pph）
            public double eng4FFCorrect;  //引擎4相对子燃油流速率（Pph）
            public double eng1MaxTorque;  //引擎1最大扭矩（Foot-Pounds）
            public double eng2MaxTorque;  //引擎2最大扭矩（Foot-Pounds）
            public double eng3MaxTorque;  //引擎3最大扭矩（Foot-Pounds）
            public double eng4MaxTorque;  //引擎4最大扭矩（Foot-Pounds）
            public double eng1PressRatio;  //引擎1压力比（Ratio）
            public double eng2PressRatio;  //引擎2压力比（Ratio）
            public double eng3PressRatio;  //引擎3压力比（Ratio）
            public double eng4PressRatio;  //引擎4压力比（Ratio）
            public double eng1ITT;  //引擎1涡轮增压温度（热核心）
            public double eng2ITT;  //引擎2涡轮增压温度（热核心）
            public double eng3ITT;  //引擎3涡轮增压温度（热核心）
            public double eng4ITT;  //引擎4涡轮增压温度（热核心）
            /// <summary>
            /// The four fire flags are 4-byte BOOLs like every other bool in these structs. Any
            /// nonzero incoming value marks an engine as on fire.
            /// </summary>
            public bool eng1OnFire;       //引擎1是否处于着火状态
            public bool eng2OnFire;       //引擎2是否处于着火状态
            public bool eng3OnFire;       //引擎3是否处于着火状态
            public bool eng4OnFire;       //引擎4是否处于着火状态
            public double wingflex1;
            public double wingflex2;
            /// <summary>
            /// This second fuel group keeps the same eleven-tank order as fuelCenter1 through
            /// fuelExternal2, but its first name is fuelCenterqty rather than fuelCenter1qty.
            /// </summary>
            public double fuelCenterqty;
            public double fuelCenter2qty;
            public double fuelCenter3qty;
            public double fuelLeftMainqty;
            public double fuelLeftAuxqty;
            public double fuelLeftTipqty;
            public double fuelRightMainqty;
            public double fuelRightAuxqty;
            public double fuelRightTipqty;
            public double fuelExternal1qty;
            public double fuelExternal2qty;

            /// <summary>
            /// Each velocity set is declared Z, X, Y, and the acceleration and rotation sets below
            /// use the same order. Code reading these by position has to follow Z, X, Y rather than
            /// X, Y, Z.
            /// </summary>
            public double velocityBodyZ; //Velocity in Body Z
            public double velocityBodyX;  //Velocity in Body X
            public double velocityBodyY;  //Velocity in Body Y
            public double velocityWorldZ; //Velocity in World Z
            public double velocityWorldX;  //Velocity in World X
            public double velocityWorldY;  //Velocity in World Y
            /// <summary>
            /// The six acceleration doubles appear in this layout and the helicopter layout but not
            /// in the struct without gears.
            /// </summary>
            public double accelerationWorldZ; //Acceleration in World Z
            public double accelerationWorldX;  //Acceleration in World X
            public double accelerationWorldY;  //Acceleration in World Y
            public double accelerationBodyZ; //Acceleration in Body Z
            public double accelerationBodyX;  //Acceleration in Body X
            public double accelerationBodyY;  //Acceleration in Body Y
            public double rotVelBodyZ; //Rotation Velocity in Body Z
            public double rotVelBodyX;  //Rotation Velocity in Body X
            public double rotVelBodyY;  //Rotation Velocity in Body Y

            /// <summary>
            /// The record ends with the two rotor switch flags as 4-byte BOOLs. Unlike the other
            /// full layouts, this one has no trailing speed or wheel fields after them.
            /// </summary>
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        }

        /// <summary>
        /// 无起落架飞机结构字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructDefaultAircraftWithoutGears
        {
            /// <summary>
            /// This layout matches the performance-mode struct through spoilerLevPercent at 116.
            /// Because it has no throttle lever doubles, fuelCenter1 starts at 124 and every later
            /// field sits at least 32 bytes earlier.
            /// </summary>
            public double YOKEYPOSITION;   //SET_YOKEYPOSITION
            public double YOKEXPOSITION;
            public double RUDDERPEDALPOSITION;   //SET_RUDDERPEDALPOSITION
            public double RUDDERPOSITION;   //SET_RUDDERPOSITION
            public double ELEVATORPOSITION;   //SET_ELEVATORPOSITION
            public double AILERONPOSITION;   //SET_AILERONPOSITION
            public double ELEVTRIMPOSITION;   //SET_ELEVTRIMPOSITION

            /////////////////////////飞机位置状态部分////////////////////////////////////////////
            public double latitude;          //纬度
            public double longitude;         //经度
            public double altitude;          //高度
            public double pitch;             //俯仰
            public double bank;              //倾斜
            public double heading;           //航向
            /// <summary>
            /// landGear is present here too, as a 4-byte BOOL at offset 104, the same as in the
            /// other full aircraft layouts.
            /// </summary>
            public bool landGear;           //1起落架放下，0起落架收起
            public double parkingBrakes;     //停机刹车

            public double spoilerLevPercent;//SPOILERS LEVER POSITION

            /////////////////////////飞机技术状态部分////////////////////////////////////////////
            public double fuelCenter1;
            public double fuelCenter2;
            public double fuelCenter3;
            public double fuelLeftMain;
            public double fuelLeftAux;
            public double fuelLeftTip;
            public double fuelRightMain;
            public double fuelRightAux;
            public double fuelRightTip;
            public double fuelExternal1;
            public double fuelExternal2;
            /// <summary>
            /// This is the same inline 256-byte ANSI text as in the other aircraft layouts,
            /// spanning offsets 212 to 468. flapsPerc therefore begins at 468, and IsSimOnGround
            /// and SmokeEnabled follow at 476 and 480.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String title;            //飞机类型
            public double flapsPerc;        //FLAPS HANDLE PERCENT
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            //出口状态
            public double Exit1;  //出口状态
            /// <summary>
            /// No GearLeft, GearRight or GearCenter block comes before the exits here, so Exit1
            /// follows SmokeEnabled directly at 484. In the performance-mode layout Exit1 sits at
            /// 540, 56 bytes later: 32 bytes from the throttle levers and 24 from the gear doubles.
            /// </summary>
            public double Exit2;  //出口状态
            public double Exit3;  //出口状态
            public double Exit4;  //出口状态

            public double flapsIndex;
            public bool spoilerArmed;

            //无线电导航部分
            public double ADF1;
            public double ADF2;
            public double ADFEXT1;
            public double ADFEXT2;
            public double XNPDR;            //应答机
            public bool InnerMarker;
            public bool MiddleMarker;
            public bool OuterMarker;
            public double COM1;
            public double COM2;
            public double COMSTANDBY1;
            public double COMSTANDBY2;
            public double NAV1;
            public double NAV2;
            public double NAVSTANDBY1;
            public double NAVSTANDBY2;
            public double OBS1;
            public double OBS2;
            public double CONCORDENOSE;

            //灯光部分
            public bool LStrobe;
            public bool LPanel;
            public bool LLanding;
            public bool LTaxi;
            public bool LBeacon;
            public bool LNav;
            public bool LLogo;
            public bool LWing;
            public bool LReco;
            public bool LCabin;

            public double engPropellerLev; //螺旋桨调节手柄位置（Engine 1）
            public double engMixtureLev; //混合气手柄位置（Engine 1）
            public double propRPM;

            /// <summary>
            /// The engine flag and throttle ordering matches the performance-mode struct, including
            /// the unnumbered engine 1 flags and the later eng1Gen, so only the offsets differ
            /// between the two layouts.
            /// </summary>
            public bool engComb;          //引擎1状态（是否工作）
            public bool engStarter;         //引擎1点火器是否处于开启状态
            public bool engGen;             //引擎1发电机是否处于开启状态
            public double eng1ThrottleP;  //引擎1油门状态
            public double eng2ThrottleP;  //引擎2油门状态
            public double eng3ThrottleP;  //引擎3油门状态
            public double eng4ThrottleP;  //引擎4油门状态
            public double eng1TurbEngN1;  //引擎1涡轮风扇的转速
            public double eng2TurbEngN1;  //引擎2涡轮风扇的转速
            public double eng3TurbEngN1;  //引擎3涡轮风扇的转速
            public double eng4TurbEngN1;  //引擎4涡轮风扇的转速
            public double eng1TurbEngN2;  //引擎1核心引擎的转速
            public double eng2TurbEngN2;  //引擎2核心引擎的转速
            public double eng3TurbEngN2;  //引擎3核心引擎的转速
            public double eng4TurbEngN2;  //引擎4核心引擎的转速
            public bool eng2Comb;           //引擎2状态（是否工作）
            public bool eng3Comb;           //引擎3状态（是否工作）
            public bool eng4Comb;           //引擎4状态（是否工作）
            public double eng2MixtureLev;  //混合气手柄位置（Engine 2）
            public double eng3MixtureLev;  //混合气手柄位置（Engine 3）
            public double eng4MixtureLev;  //混合气手柄位置（Engine 4）
            public double eng2PropellerLev;  //螺旋桨调节手柄位置（Engine 2）
            public double eng3PropellerLev;  //螺旋桨调节手柄位置（Engine 3）
            public double eng4PropellerLev;  //螺旋桨调节手柄位置（Engine 4）
            public double eng1ExGasTemp;  //引擎1排气温度
            public double eng2ExGasTemp;  //引擎2排气温度
            public double eng3ExGasTemp;  //引擎3排气温度
            public double eng4ExGasTemp;  //引擎4排气温度
            /// <summary>
            /// As in the other full layouts, the starter flags run engine 3, 4, then 2, and that
            /// order fixes which slot each one receives.
            /// </summary>
            public bool eng3Starter;        //引擎3点火器是否处于开启状态
            public bool eng4Starter;        //引擎4点火器是否处于开启状态
            public bool eng2Starter;        //引擎2点火器是否处于开启状态
            public double eng1OilTemp;  //引擎1滑油温度
            public double eng2OilTemp;  //引擎2滑油温度
            public double eng3OilTemp;  //引擎3滑油温度
            public double eng4OilTemp;  //引擎4滑油温度
            public bool eng1Gen;             //引擎1发电机是否处于开启状态
            public bool eng2Gen;             //引擎2发电机是否处于开启状态
            public bool eng3Gen;             //引擎3发电机是否处于开启状态
            public bool eng4Gen;             //引擎4发电机是否处于开启状态
            public double eng1FP;
            public double eng2FP;
            public double eng3FP;
            public double eng4FP;
            public double eng1Cowl;  //引擎1机罩门开度
            public double eng2Cowl;  //引擎2机罩门开度
            public double eng3Cowl;  //引擎3机罩门开度
            public double eng4Cowl;  //引擎4机罩门开度
            public bool eng1Primer;          //引擎1是否处于喷射状态
            public bool eng2Primer;          //引擎2是否处于喷射状态
            public bool eng3Primer;          //引擎3是否处于喷射状态
            public bool eng4Primer;          //引擎4是否处于喷射状态
            public double eng1Manif;  //引擎1歧管
            public double eng2Manif;  //引擎2歧管
            public double eng3Manif;  //引擎3歧管
            public double eng4Manif;  //引擎4歧管
            public double eng1AlternateAir;  //引擎1备用空气开度
            public double eng2AlternateAir;  //引擎2备用空气开度
            public double eng3AlternateAir;  //引擎3备用空气开度
            public double eng4AlternateAir;  //引擎4备用空气开度
            public double eng1Coolant;  //引擎1散热液温度
            public double eng2Coolant;  //引擎2散热液温度
            public double eng3Coolant;  //引擎3散热液温度
            public double eng4Coolant;  //引擎4散热液温度
            public double eng1InletTemp;  //引擎1进气温度
            public double eng2InletTemp;  //引擎2进气温度
            public double eng3InletTemp;  //引擎3进气温度
            public double eng4InletTemp;  //引擎4进气温度
            public double eng1CylTemp;  //引擎1汽缸温度
            public double eng2CylTemp;  //引擎2汽缸温度
            public double eng3CylTemp;  //引擎3汽缸温度
            public double eng4CylTemp;  //引擎4汽缸温度
            public double eng1RadTemp;  //引擎1散热器温度
            public double eng2RadTemp;  //引擎2散热器温度
            public double eng3RadTemp;  //引擎3散热器温度
            public double eng4RadTemp;  //引擎4散热器温度
            public double eng1FuelFlow;  //引擎1燃油流通量
            public double eng2FuelFlow;  //引擎2燃油流通量
            public double eng3FuelFlow;  //引擎3燃油流通量
            public double eng4FuelFlow;  //引擎4燃油流通量
            public double eng1CarbTemp;  //引擎1化油器温度
            public double eng2CarbTemp;  //引擎2化油器温度
            public double eng3CarbTemp;  //引擎3化油器温度
            public double eng4CarbTemp;  //引擎4化油器温度
            public double eng1MixRatio;  //引擎1混合气比例
            public double eng2MixRatio;  //引擎2混合气比例
            public double eng3MixRatio;  //引擎3混合气比例
            public double eng4MixRatio;  //引擎4混合气比例
            public double eng1N1Correct;  //引擎1相对于N1的速度（Rpm）
            public double eng2N1Correct;  //引擎2相对于N1的速度（Rpm）
            public double eng3N1Correct;  //引擎3相对于N1的速度（Rpm）
            public double eng4N1Correct;  //引擎4相对于N1的速度（Rpm）
            public double eng1N2Correct;  //引擎1相对于N2的速度（Rpm）
            public double eng2N2Correct;  //引擎2相对于N2的速度（Rpm）
            public double eng3N2Correct;  //引擎3相对于N2的速度（Rpm）
            public double eng4N2Correct;  //引擎4相对于N2的速度（Rpm）
            public double eng1FFCorrect;  //引擎1相对于燃油流量速度（Pph）
            public double eng2FFCorrect;  //引擎2相对于燃油流速率（Pph）
            public double eng3FFCorrect;  //引擎3相对于燃油流速率（Pph）
            public double eng4FFCorrect;  //引擎4相对子燃油流速率（Pph）
            public double eng1MaxTorque;  //引擎1最大扭矩（Foot-Pounds）
            public double eng2MaxTorque;  //引擎2最大扭矩（Foot-Pounds）
            public double eng3MaxTorque;  //引擎3最大扭矩（Foot-Pounds）
            public double eng4MaxTorque;  //引擎4最大扭矩（Foot-Pounds）
            public double eng1PressRatio;  //引擎1压力比（Ratio）
            public double eng2PressRatio;  //引擎2压力比（Ratio）
            public double eng3PressRatio;  //引擎3压力比（Ratio）
            public double eng4PressRatio;  //引擎4压力比（Ratio）
            public double eng1ITT;  //引擎1涡轮增压温度（热核心）
            public double eng2ITT;  //引擎2涡轮增压温度（热核心）
            public double eng3ITT;  //引擎3涡轮增压温度（热核心）
            public double eng4ITT;  //引擎4涡轮增压温度（热核心）
            public bool eng1OnFire;       //引擎1是否处于着火状态
            public bool eng2OnFire;       //引擎2是否处于着火状态
            public bool eng3OnFire;       //引擎3是否处于着火状态
            public bool eng4OnFire;       //引擎4是否处于着火状态
            public double wingflex1;
            public double wingflex2;
            public double fuelCenterqty;
            public double fuelCenter2qty;
            public double fuelCenter3qty;
            public double fuelLeftMainqty;
            public double fuelLeftAuxqty;
            public double fuelLeftTipqty;
            public double fuelRightMainqty;
            public double fuelRightAuxqty;
            public double fuelRightTipqty;
            public double fuelExternal1qty;
            public double fuelExternal2qty;

            public double velocityBodyZ; //Velocity in Body Z
            public double velocityBodyX;  //Velocity in Body X
            public double velocityBodyY;  //Velocity in Body Y
            public double velocityWorldZ; //Velocity in World Z
            public double velocityWorldX;  //Velocity in World X
            public double velocityWorldY;  //Velocity in World Y
            /// <summary>
            /// There are no acceleration doubles in this layout, so rotVelBodyZ follows
            /// velocityWorldY directly, and the rotation set keeps the Z, X, Y order.
            /// </summary>
            public double rotVelBodyZ; //Rotation Velocity in Body Z
            public double rotVelBodyX;  //Rotation Velocity in Body X
            public double rotVelBodyY;  //Rotation Velocity in Body Y

            /// <summary>
            /// The tail fields from truespeed to aidesideredspeed exist only here and in the
            /// helicopter layout. The helicopter struct shares the first eight, through
            /// isgearonground, in the same order.
            /// </summary>
            public double truespeed;
            public double verticalspeed;
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
            /// <summary>
            /// The wheel RPM doubles are declared right, left, center, which is the reverse of the
            /// left, right, center order used for GearLeft, GearRight and GearCenter in the other
            /// layouts.
            /// </summary>
            public double rightWheelRpm;//右轮转速
            public double leftWheelRpm;//左轮转速
            public double centerWheelRpm;//中心轮转速
            /// <summary>
            /// isgearonground is a double, not a bool. It takes 8 bytes and keeps whatever numeric
            /// value arrives instead of being reduced to true or false.
            /// </summary>
            public double isgearonground;
            public double airspeedraw;
            public double aidesideredspeed;
        }

        /// <summary>
        /// In-game FBC:飞行器相关数据字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructFBC
        {
            // In-game FBC:飞行器相关数据字段

            public double latitude;
            /// <summary>
            /// The six doubles latitude, longitude, altitude, pitch, bank and heading total 48
            /// bytes, with latitude at 0 and heading at 40. The larger layouts use the same names
            /// and order but start latitude at 56, so a block shaped for one of them does not line
            /// up with this struct.
            /// </summary>
            public double longitude;
            public double altitude;
            public double pitch;             //俯仰
            public double bank;              //倾斜
            public double heading;           //航向
        }

        /// <summary>
        /// FBC桥接字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructFBCBridge
        {
            // FBC桥接字段
            public double FBCOn;
            public double FBCAngle;
            public double FBCDistance;
            public double FBCMaxDist;
            public double FBCZoom;

            /// <summary>
            /// FBCId is the only uint in these structs. With Pack=1 it sits at 40 to 44, which puts
            /// FBCAck at 44 and FBCFixedOn at 52, for 60 bytes in total. Under default packing
            /// FBCAck would be padded out to 48.
            /// </summary>
            public uint FBCId;
            public double FBCAck;
            public double FBCFixedOn;

        }

        /// <summary>
        /// In-game FBC:云朵相关数据字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructFBCLight
        {
            // In-game FBC:云朵相关数据字段
            /////////////////////////飞机位置状态部分////////////////////////////////////////////

            public double pitch;             //俯仰
            /// <summary>
            /// This struct holds only the three attitude doubles, 24 bytes in all: pitch at 0, bank
            /// at 8 and heading at 16. No position fields come before them, unlike the layouts that
            /// list latitude, longitude and altitude first.
            /// </summary>
            public double bank;              //倾斜
            public double heading;           //航向
        }

        /// <summary>
        /// In-game FBC:飞行器相关数据字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructFBCRealP
        {
            // In-game FBC:飞行器相关数据字段

            public double groundAltitude;//地面高度
            /// <summary>
            /// The four height and airspeed doubles fill offsets 0 to 32, so latitude lands at 32
            /// here instead of 0 as in the six-double FBC struct.
            /// </summary>
            public double groundAltitudeMinusCG;//拆去垂直机身参考高度中心后的地面高度
            public double altitudeAboveGround;//离地面高度 = 垂直机身参考高度中心点高度-拆去垂直机身参考高度中心后的地面高度
            public double airspeedind;//指示空速


            public double latitude;//纬度
            public double longitude;//经度
            public double altitude;//高度
            public double pitch; //俯仰
            public double bank; //倾斜
            public double heading;//航向
            /// <summary>
            /// landGear takes the 4-byte BOOL slot at 80, so parkingBrakes sits at 84 and the title
            /// buffer starts at 92.
            /// </summary>
            public bool landGear;//1起落架放下，0起落架收起
            public double parkingBrakes; //停机刹车

            /// <summary>
            /// The inline 256-byte ANSI title spans 92 to 348, which makes 348 bytes the total
            /// unmanaged size of this struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String title;            //飞机类型
        }

        /// <summary>
        /// 在线飞机假代驾用
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructFakeRealP
        {
            /// <summary>
            /// The first seven fields here match RecordFlightInfoStructFBCRealP in name, order and
            /// offset, 0 through 48. A block laid out for that struct would fill these same fields
            /// correctly.
            /// </summary>
            public double groundAltitude;  //地面高度
            public double groundAltitudeMinusCG;  //拆去垂直机身参考高度中心后的地面高度
            public double altitudeAboveGround;  //离地面高度 = 垂直机身参考高度中心点高度-拆去垂直机身参考高度中心后的地面高度
            public double airspeedind;//指示空速

            /// <summary>
            /// The record ends after altitude, giving 56 bytes with no attitude, gear, brake or
            /// title fields.
            /// </summary>
            public double latitude;//纬度
            public double longitude;//经度
            public double altitude;//高度
        }


        /// <summary>
        /// 直升机结构字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        [Serializable]
        public struct RecordFlightInfoStructDefaultHeli
        {
            /// <summary>
            /// The helicopter layout matches the struct without gears through the fuel block and
            /// title, 212 to 468. Like the performance-mode layout, it keeps GearLeft, GearRight,
            /// GearCenter and the six acceleration doubles. It then extends past the rotation set
            /// with the shared tail fields and a block of rotor and electrical controls.
            /// </summary>
            public double YOKEYPOSITION;   //SET_YOKEYPOSITION
            public double YOKEXPOSITION;
            public double RUDDERPEDALPOSITION;   //SET_RUDDERPEDALPOSITION
            public double RUDDERPOSITION;   //SET_RUDDERPOSITION
            public double ELEVATORPOSITION;   //SET_ELEVATORPOSITION
            public double AILERONPOSITION;   //SET_AILERONPOSITION
            public double ELEVTRIMPOSITION;   //SET_ELEVTRIMPOSITION

            /////////////////////////飞机位置状态部分////////////////////////////////////////////
            public double latitude;          //纬度
            public double longitude;         //经度
            public double altitude;          //高度
            public double pitch;             //俯仰
            public double bank;              //倾斜
            public double heading;           //航向
            public bool landGear;           //1起落架放下，0起落架收起
            public double parkingBrakes;     //停机刹车

            public double spoilerLevPercent;//SPOILERS LEVER POSITION

            /////////////////////////飞机技术状态部分////////////////////////////////////////////
            public double fuelCenter1;
            public double fuelCenter2;
            public double fuelCenter3;
            public double fuelLeftMain;
            public double fuelLeftAux;
            public double fuelLeftTip;
            public double fuelRightMain;
            public double fuelRightAux;
            public double fuelRightTip;
            public double fuelExternal1;
            public double fuelExternal2;
            /// <summary>
            /// Same fixed 256-byte inline ANSI text as the other aircraft layouts, here at 212 to
            /// 468, so flapsPerc sits at 468.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String title;            //飞机类型
            public double flapsPerc;        //FLAPS HANDLE PERCENT
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            //起落架轮状态
            public double GearLeft;
            /// <summary>
            /// Because the gear doubles sit at 484, 492 and 500 here, Exit1 starts at 508. That is
            /// 24 bytes later than in the struct without gears and 32 bytes earlier than in the
            /// performance-mode struct.
            /// </summary>
            public double GearRight;
            public double GearCenter;

            //出口状态
            public double Exit1;  //出口状态
            public double Exit2;  //出口状态
            public double Exit3;  //出口状态
            public double Exit4;  //出口状态

            public double flapsIndex;
            public bool spoilerArmed;

            //无线电导航部分
            public double ADF1;
            public double ADF2;
            public double ADFEXT1;
            public double ADFEXT2;
            public double XNPDR;            //应答机
            public bool InnerMarker;
            public bool MiddleMarker;
            public bool OuterMarker;
            public double COM1;
            public double COM2;
            public double COMSTANDBY1;
            public double COMSTANDBY2;
            public double NAV1;
            public double NAV2;
            public double NAVSTANDBY1;
            public double NAVSTANDBY2;
            public double OBS1;
            public double OBS2;
            public double CONCORDENOSE;

            //灯光部分
            public bool LStrobe;
            public bool LPanel;
            public bool LLanding;
            public bool LTaxi;
            public bool LBeacon;
            public bool LNav;
            public bool LLogo;
            public bool LWing;
            public bool LReco;
            public bool LCabin;

            public double engPropellerLev; //螺旋桨调节手柄位置（Engine 1）
            public double engMixtureLev; //混合气手柄位置（Engine 1）
            public double propRPM;

            public bool engComb;          //引擎1状态（是否工作）
            public bool engStarter;         //引擎1点火器是否处于开启状态
            public bool engGen;             //引擎1发电机是否处于开启状态
            public double eng1ThrottleP;  //引擎1油门状态
            public double eng2ThrottleP;  //引擎2油门状态
            public double eng3ThrottleP;  //引擎3油门状态
            public double eng4ThrottleP;  //引擎4油门状态
            public double eng1TurbEngN1;  //引擎1涡轮风扇的转速
            public double eng2TurbEngN1;  //引擎2涡轮风扇的转速
            public double eng3TurbEngN1;  //引擎3涡轮风扇的转速
            public double eng4TurbEngN1;  //引擎4涡轮风扇的转速
            public double eng1TurbEngN2;  //引擎1核心引擎的转速
            public double eng2TurbEngN2;  //引擎2核心引擎的转速
            public double eng3TurbEngN2;  //引擎3核心引擎的转速
            public double eng4TurbEngN2;  //引擎4核心引擎的转速
            public bool eng2Comb;           //引擎2状态（是否工作）
            public bool eng3Comb;           //引擎3状态（是否工作）
            public bool eng4Comb;           //引擎4状态（是否工作）
            public double eng2MixtureLev;  //混合气手柄位置（Engine 2）
            public double eng3MixtureLev;  //混合气手柄位置（Engine 3）
            public double eng4MixtureLev;  //混合气手柄位置（Engine 4）
            public double eng2PropellerLev;  //螺旋桨调节手柄位置（Engine 2）
            public double eng3PropellerLev;  //螺旋桨调节手柄位置（Engine 3）
            public double eng4PropellerLev;  //螺旋桨调节手柄位置（Engine 4）
            public double eng1ExGasTemp;  //引擎1排气温度
            public double eng2ExGasTemp;  //引擎2排气温度
            public double eng3ExGasTemp;  //引擎3排气温度
            public double eng4ExGasTemp;  //引擎4排气温度
            /// <summary>
            /// The starter flags again run engine 3, 4, then 2. Keep that order if the incoming
            /// block is meant to map the same way as in the fixed-wing layouts.
            /// </summary>
            public bool eng3Starter;        //引擎3点火器是否处于开启状态
            public bool eng4Starter;        //引擎4点火器是否处于开启状态
            public bool eng2Starter;        //引擎2点火器是否处于开启状态
            public double eng1OilTemp;  //引擎1滑油温度
            public double eng2OilTemp;  //引擎2滑油温度
            public double eng3OilTemp;  //引擎3滑油温度
            public double eng4OilTemp;  //引擎4滑油温度
            public bool eng1Gen;             //引擎1发电机是否处于开启状态
            public bool eng2Gen;             //引擎2发电机是否处于开启状态
            public bool eng3Gen;             //引擎3发电机是否处于开启状态
            public bool eng4Gen;             //引擎4发电机是否处于开启状态
            public double eng1FP;
            public double eng2FP;
            public double eng3FP;
            public double eng4FP;
            public double eng1Cowl;  //引擎1机罩门开度
            public double eng2Cowl;  //引擎2机罩门开度
            public double eng3Cowl;  //引擎3机罩门开度
            public double eng4Cowl;  //引擎4机罩门开度
            public bool eng1Primer;          //引擎1是否处于喷射状态
            public bool eng2Primer;          //引擎2是否处于喷射状态
            public bool eng3Primer;          //引擎3是否处于喷射状态
            public bool eng4Primer;          //引擎4是否处于喷射状态
            public double eng1Manif;  //引擎1歧管
            public double eng2Manif;  //引擎2歧管
            public double eng3Manif;  //引擎3歧管
            public double eng4Manif;  //引擎4歧管
            public double eng1AlternateAir;  //引擎1备用空气开度
            public double eng2AlternateAir;  //引擎2备用空气开度
            public double eng3AlternateAir;  //引擎3备用空气开度
            public double eng4AlternateAir;  //引擎4备用空气开度
            public double eng1Coolant;  //引擎1散热液温度
            public double eng2Coolant;  //引擎2散热液温度
            public double eng3Coolant;  //引擎3散热液温度
            public double eng4Coolant;  //引擎4散热液温度
            public double eng1InletTemp;  //引擎1进气温度
            public double eng2InletTemp;  //引擎2进气温度
            public double eng3InletTemp;  //引擎3进气温度
            public double eng4InletTemp;  //引擎4进气温度
            public double eng1CylTemp;  //引擎1汽缸温度
            public double eng2CylTemp;  //引擎2汽缸温度
            public double eng3CylTemp;  //引擎3汽缸温度
            public double eng4CylTemp;  //引擎4汽缸温度
            public double eng1RadTemp;  //引擎1散热器温度
            public double eng2RadTemp;  //引擎2散热器温度
            public double eng3RadTemp;  //引擎3散热器温度
            public double eng4RadTemp;  //引擎4散热器温度
            public double eng1FuelFlow;  //引擎1燃油流通量
            public double eng2FuelFlow;  //引擎2燃油流通量
            public double eng3FuelFlow;  //引擎3燃油流通量
            public double eng4FuelFlow;  //引擎4燃油流通量
            public double eng1CarbTemp;  //引擎1化油器温度
            public double eng2CarbTemp;  //引擎2化油器温度
            public double eng3CarbTemp;  //引擎3化油器温度
            public double eng4CarbTemp;  //引擎4化油器温度
            public double eng1MixRatio;  //引擎1混合气比例
            public double eng2MixRatio;  //引擎2混合气比例
            public double eng3MixRatio;  //引擎3混合气比例
            public double eng4MixRatio;  //引擎4混合气比例
            public double eng1N1Correct;  //引擎1相对于N1的速度（Rpm）
            public double eng2N1Correct;  //引擎2相对于N1的速度（Rpm）
            public double eng3N1Correct;  //引擎3相对于N1的速度（Rpm）
            public double eng4N1Correct;  //引擎4相对于N1的速度（Rpm）
            public double eng1N2Correct;  //引擎1相对于N2的速度（Rpm）
            public double eng2N2Correct;  //引擎2相对于N2的速度（Rpm）
            public double eng3N2Correct;  //引擎3相对于N2的速度（Rpm）
            public double eng4N2Correct;  //引擎4相对于N2的速度（Rpm）
            public double eng1FFCorrect;  //引擎1相对于燃油流量速度（Pph）
            public double eng2FFCorrect;  //引擎2相对于燃油流速率（Pph）
            public double eng3FFCorrect;  //引擎3相对于燃油流速率（Pph）
            public double eng4FFCorrect;  //引擎4相对子燃油流速率（Pph）
            public double eng1MaxTorque;  //引擎1最大扭矩（Foot-Pounds）
            public double eng2MaxTorque;  //引擎2最大扭矩（Foot-Pounds）
            public double eng3MaxTorque;  //引擎3最大扭矩（Foot-Pounds）
            public double eng4MaxTorque;  //引擎4最大扭矩（Foot-Pounds）
            public double eng1PressRatio;  //引擎1压力比（Ratio）
            public double eng2PressRatio;  //引擎2压力比（Ratio）
            public double eng3PressRatio;  //引擎3压力比（Ratio）
            public double eng4PressRatio;  //引擎4压力比（Ratio）
            public double eng1ITT;  //引擎1涡轮增压温度（热核心）
            public double eng2ITT;  //引擎2涡轮增压温度（热核心）
            public double eng3ITT;  //引擎3涡轮增压温度（热核心）
            public double eng4ITT;  //引擎4涡轮增压温度（热核心）
            public bool eng1OnFire;       //引擎1是否处于着火状态
            public bool eng2OnFire;       //引擎2是否处于着火状态
            public bool eng3OnFire;       //引擎3是否处于着火状态
            public bool eng4OnFire;       //引擎4是否处于着火状态
            public double wingflex1;
            public double wingflex2;
            public double fuelCenterqty;
            public double fuelCenter2qty;
            public double fuelCenter3qty;
            public double fuelLeftMainqty;
            public double fuelLeftAuxqty;
            public double fuelLeftTipqty;
            public double fuelRightMainqty;
            public double fuelRightAuxqty;
            public double fuelRightTipqty;
            public double fuelExternal1qty;
            public double fuelExternal2qty;

            public double velocityBodyZ; //Velocity in Body Z
            public double velocityBodyX;  //Velocity in Body X
            public double velocityBodyY;  //Velocity in Body Y
            public double velocityWorldZ; //Velocity in World Z
            public double velocityWorldX;  //Velocity in World X
            public double velocityWorldY;  //Velocity in World Y
            /// <summary>
            /// Acceleration appears here, between the velocity and rotation sets, exactly as in the
            /// performance-mode layout and with the same Z, X, Y order.
            /// </summary>
            public double accelerationWorldZ; //Acceleration in World Z
            public double accelerationWorldX;  //Acceleration in World X
            public double accelerationWorldY;  //Acceleration in World Y
            public double accelerationBodyZ; //Acceleration in Body Z
            public double accelerationBodyX;  //Acceleration in Body X
            public double accelerationBodyY;  //Acceleration in Body Y
            public double rotVelBodyZ; //Rotation Velocity in Body Z
            public double rotVelBodyX;  //Rotation Velocity in Body X
            public double rotVelBodyY;  //Rotation Velocity in Body Y

            //data2
            public double truespeed;
            /// <summary>
            /// truespeed through isgearonground repeat the first eight tail fields of the struct
            /// without gears in the same order, with isgearonground still stored as a double.
            /// </summary>
            public double verticalspeed;
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
            public double rightWheelRpm;//右轮转速
            public double leftWheelRpm;//左轮转速
            public double centerWheelRpm;//中心轮转速
            public double isgearonground;


            //data6

            //control field
            public double coll;//总距
            //update field 
            public bool eAlter;            //交流发电机
            /// <summary>
            /// eAlter, eFuelPumpSwitch and eMastBat are three 4-byte BOOLs placed directly after
            /// the single coll double. Section comments such as data6 and data7 do not affect
            /// offsets; only the declarations do.
            /// </summary>
            public bool eFuelPumpSwitch;//ELECTRIC FUEL PUMP SWITCH:1燃油转移泵
            public bool eMastBat;//主电池

            //data7
            public double rLongTrimPct;
            /// <summary>
            /// rLongTrimPct, rLatTrimPct and rTailRPedal are three consecutive doubles. They are
            /// separate slots from ELEVTRIMPOSITION and RUDDERPEDALPOSITION at the start of the
            /// struct.
            /// </summary>
            public double rLatTrimPct;
            public double rTailRPedal;

            /// <summary>
            /// The four magneto flags take 16 bytes as BOOLs, left pair first and then right pair,
            /// and they are the last bool fields in the record.
            /// </summary>
            public bool leftMagneto1;
            public bool leftMagneto2;
            public bool rightMagneto1;
            public bool rightMagneto2;

            /// <summary>
            /// The thirteen fields from isRHEnabled to CARGO_L are all doubles, 104 bytes that
            /// close the struct. isRHEnabled holds an 8-byte number rather than a true/false BOOL.
            /// </summary>
            public double isRHEnabled;
            public double LCX;
            public double LCY;
            public double CTT;
            public double PDL;
            public double MAIN1;
            public double MAIN2;
            /// <summary>
            /// The cockpit, passenger and cargo pairs are each declared with R before L. A consumer
            /// that maps these by position must keep right-then-left, whereas MAIN1 and MAIN2 above
            /// run in numeric order.
            /// </summary>
            public double COCKPIT_R;
            public double COCKPIT_L;
            public double PAX_R;
            public double PAX_L;
            public double CARGO_R;
            public double CARGO_L;

        }

    }
}
