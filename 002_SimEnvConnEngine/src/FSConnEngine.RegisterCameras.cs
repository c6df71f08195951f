/*
 * Builds the SimConnect data definitions that the engine's data requests rely on. Each method
 * appends simulation variables to one definition id with AddToDataDefinition, then binds that id
 * to a C# struct with RegisterDataDefineStruct, so that data received for the id arrives as that
 * struct. SimConnect writes the values back to back in the order they were added, so each struct's
 * fields must match the add order, data type and size exactly. Eleven methods return without doing
 * anything when the shared simConnect connection is null; AssetMapper and
 * RegisterDataDefineVarInternalZMSFS call it without that check, so they need a live connection
 * first. Only AssetMapper takes both its definition id and its struct type from its arguments; the
 * rest register fixed RecordFlightInfo.DEFINITIONS_CUSTOM ids with fixed struct types.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        public UInt32 ID { get; set; }

        /// <summary>
        /// Fills the definition named by param with thirteen variables and binds it to T: four
        /// height and speed values, the six position and attitude doubles, the gear handle as an
        /// integer, the parking brake, and the aircraft title string. T must declare matching
        /// fields in exactly this order, or every value after the first mismatch is read from the
        /// wrong bytes.
        /// </summary>
        private void AssetMapper<T>(Enum param, Enum vis, Type third)
        {
            // Values are packed in add order, and each FLOAT64 takes 8 bytes, so these four
            // doubles fill bytes 0 to 31 and Plane Latitude starts at byte 32.
            simConnect.AddToDataDefinition(param, "GROUND ALTITUDE", "Feet",
                       SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Two height-above-ground readings sit side by side here, one of them with MINUS CG in
            // its name; both are in feet, and their order decides which struct field receives
            // which.
            simConnect.AddToDataDefinition(param, "PLANE ALT ABOVE GROUND MINUS CG", "Feet",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Ground altitude and the two above-ground heights are all requested in feet, so the
            // struct fields hold feet, not metres.
            simConnect.AddToDataDefinition(param, "PLANE ALT ABOVE GROUND", "Feet",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // True airspeed is requested in knots and is the last field before the position block.
            simConnect.AddToDataDefinition(param, "AIRSPEED TRUE", "Knots",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

            // PositionData
            simConnect.AddToDataDefinition(param, "Plane Latitude", "degrees",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Latitude and longitude come in degrees as doubles, in the same lat, lon, alt order
            // that the other position definitions in this class use.
            simConnect.AddToDataDefinition(param, "Plane Longitude", "degrees",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Altitude is requested in feet, matching the unit of the height fields above.
            simConnect.AddToDataDefinition(param, "Plane Altitude", "Feet",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Pitch, bank and heading are read in degrees; heading is the true heading, not the
            // magnetic one.
            simConnect.AddToDataDefinition(param, "Plane Pitch Degrees", "degrees",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            simConnect.AddToDataDefinition(param, "Plane Bank Degrees", "degrees",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Heading completes the ten doubles, so the next entry starts 80 bytes into the block.
            simConnect.AddToDataDefinition(param, "Plane Heading Degrees True", "degrees",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // The gear handle is requested as INT32, a 4-byte integer, so the matching struct
            // field must be a 32-bit integer; declaring it as a double would shift the brake and
            // title fields.
            simConnect.AddToDataDefinition(param, "GEAR HANDLE POSITION", "Bool",
                SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // The parking brake position comes back as a plain number in a double.
            simConnect.AddToDataDefinition(param, "BRAKE PARKING POSITION", "number",
                SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // TITLE has no unit and uses STRING256, a fixed 256-byte text slot, so the struct
            // field needs a 256-character fixed-length string for the marshalled layout to line
            // up.
            simConnect.AddToDataDefinition(param, "TITLE", null,
                SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);

            // 注册数据结构
            simConnect.RegisterDataDefineStruct<T>(param);
        }

        /// <summary>
        /// Defines the six-double position and attitude record (latitude, longitude, altitude,
        /// pitch, bank, true heading) under RecordFlightInfoStructFBC, 48 bytes in all, and binds
        /// it to RecordFlightInfoStructFBC regardless of T or the other arguments.
        /// </summary>
        private void RegisterDataDefineVarFBC<T>(Enum task, Enum attr, Type third)
        {
            // With no connection nothing is added or registered and no exception is raised, so
            // callers cannot tell from this method whether the definition exists.
            if (simConnect != null)
            {
                // The add order here (lat, lon, alt, pitch, bank, heading) must match the field
                // order of RecordFlightInfoStructFBC.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, "Plane Latitude", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, "Plane Longitude", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, "Plane Altitude", "Feet",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, "Plane Pitch Degrees", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, "Plane Bank Degrees", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // True heading is the sixth and last double, ending at byte 48.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, "Plane Heading Degrees True", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructFBC>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC);
            }
        }
        /// <summary>
        /// A smaller attitude-only definition: pitch, bank and true heading as three doubles, 24
        /// bytes in all, bound to RecordFlightInfoStructFBCLight under its own id, without the
        /// position fields.
        /// </summary>
        private void RegisterDataDefineVarFBCLight<T>(Enum info, Enum result, Type util)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // PositionData
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, "Plane Pitch Degrees", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Bank follows pitch, so the struct's second double is bank.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, "Plane Bank Degrees", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Heading is the third and last field of this definition.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, "Plane Heading Degrees True", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructFBCLight>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight);
            }
        }
        /// <summary>
        /// Builds the definition registered under RecordFlightInfoStructAI: position, attitude and
        /// gear first, then identity and speed values, bound to RecordFlightInfoStructAIAircraft.
        /// </summary>
        private void RegisterDataDefineVarAIAircraft<T>(Enum info, Enum cust, Type field)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // to record AI
                // PositionData
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "Plane Latitude", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "Plane Longitude", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "Plane Altitude", "Feet",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "Plane Pitch Degrees", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "Plane Bank Degrees", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "Plane Heading Degrees True", "degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The gear handle again goes in as a 4-byte INT32 after the six doubles, so it
                // starts at byte 48.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, "GEAR HANDLE POSITION", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED); // 起落架
                // AI Aircraft Information
                simConnect.AddToDataDefinition(info, "IS USER SIM", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The title and the ATC strings that follow are each a fixed 256-byte STRING256
                // with no unit, so each needs a 256-character fixed-length string field.
                simConnect.AddToDataDefinition(info, "TITLE", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ATC AIRLINE", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ATC FLIGHT NUMBER", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ATC ID", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ATC MODEL", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // ATC HEAVY is read as a 256-byte string, not as a Bool, so its struct field must
                // be a string.
                simConnect.AddToDataDefinition(info, "ATC HEAVY", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ATC TYPE", null,
                    SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // True airspeed in knots is the final entry of this sequence.
                simConnect.AddToDataDefinition(info, "AIRSPEED TRUE", "Knots",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructAIAircraft>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI);
            }
        }

        /// <summary>
        /// Defines three camera doubles under RecordFlightInfoStructCameraCycle: the camera state,
        /// the view type and index, and the same variable with the :1 suffix, which selects index 1
        /// of that indexed variable. These are bound to the struct of the same name.
        /// </summary>
        public void RegisterDataDefineVarCameraCycle<T>(Enum res, Enum cont, Type util)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // 相机
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, "CAMERA STATE", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The plain and the :1 forms of the view variable land in separate consecutive
                // fields, so the struct needs two doubles here in this order.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, "CAMERA VIEW TYPE AND INDEX", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, "CAMERA VIEW TYPE AND INDEX:1", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCameraCycle>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle);
            }
        }

        /// <summary>
        /// Registers fifteen L: local variables named IAREPLAY_PRESS_ under
        /// RecordFlightInfoStructKDS, each as a double, 120 bytes in all, and binds them to
        /// RecordFlightInternalSDK, whose struct name differs from the id name.
        /// </summary>
        public void RegisterDataDefineVarKDS<T>(Enum asset, Enum ivk, Type comp)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // L: addresses a local variable rather than a built-in simulation variable. The
                // fields of RecordFlightInternalSDK must follow this exact order, from STARTRECORD
                // first to GHOST last.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_STARTRECORD", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_RELIVE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_REFRESH", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_GOSTART", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_GOEND", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_BACKW", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_FORW", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_LOADR", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // STOPRECORD is the ninth entry, not the second, so the struct field for it sits
                // at byte 64.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_STOPRECORD", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_PLAY", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_PAUSE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_STOP", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_TAKECONTROL", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_CAMERACYCLE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // GHOST is the fifteenth and last double, ending the 120-byte block.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS, "L:IAREPLAY_PRESS_GHOST", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInternalSDK>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS);
            }
        }
        /// <summary>
        /// Defines camera state, camera substate and the :1 indexed view type as three doubles
        /// under RecordFlightInternalCameraMSFSForFBC, bound to RecordFlightInfoStructCameraForFBC.
        /// </summary>
        public void RegisterDataDefineVarCameraForFBC<T>(Enum first, Enum second, Type type)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // 相机
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC, "CAMERA STATE", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // SUBSTATE sits between STATE and the view index, unlike the cycle definition
                // above, so the two structs' layouts differ from the second field on.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC, "CAMERA SUBSTATE", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC, "CAMERA VIEW TYPE AND INDEX:1", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCameraForFBC>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC);
            }
        }

        /// <summary>
        /// A two-double subset holding camera state and substate under its own id, bound to
        /// RecordFlightInfoStructCameraForFBCEx.
        /// </summary>
        public void RegisterDataDefineVarCameraForFBCEx<T>(Enum reference, Enum cfg, Type control)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // 相机
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, "CAMERA STATE", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Substate is the second and last field of this definition.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, "CAMERA SUBSTATE", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx);
            }
        }
        /// <summary>
        /// Holds one double, the camera request action variable, under its own id and struct, so
        /// reading it does not pull the other camera values.
        /// </summary>
        public void RegisterDataDefineVarCameraForFBCEx2<T>(Enum param, Enum cont, Type helper)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // 相机
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2, "CAMERA REQUEST ACTION", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx2>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2);
            }
        }
        /// <summary>
        /// Defines the two drone-camera flags, follow and locked, as doubles under their own id,
        /// bound to RecordFlightInfoStructCameraForFBCEx3.
        /// </summary>
        public void RegisterDataDefineVarCameraForFBCEx3<T>(Enum def, Enum second, Type state)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // 相机
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, "DRONE CAMERA FOLLOW", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Locked follows follow, so it fills the struct's second double.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, "DRONE CAMERA LOCKED", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx3>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3);
            }
        }
        /// <summary>
        /// Defines the drone camera's travelling speed and rotation speed as two doubles, bound to
        /// RecordFlightInfoStructCameraForFBCEx4.
        /// </summary>
        public void RegisterDataDefineVarCameraForFBCEx4<T>(Enum ident, Enum visitor, Type type)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // 相机
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx4, "DRONE CAMERA SPEED TRAVELLING", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Rotation speed is the second field here and uses the Number unit, while the
                // internal-camera definition below reads the same variable in degrees.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx4, "DRONE CAMERA SPEED ROTATION", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx4>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx4);
            }
        }

        /// <summary>
        /// Defines five camera tuning doubles (cockpit speed and momentum, chase speed and
        /// momentum, drone rotation speed) under RecordFlightInternalCameraMSFS, bound to the
        /// struct of the same name.
        /// </summary>
        public void RegisterDataDefineVarInternalCameraMSFS<T>(Enum value, Enum cust, Type util)
        {
            // Returns without registering when there is no connection.
            if (simConnect != null)
            {
                // The cockpit and chase values use the numbers unit, so they come back as plain
                // numeric values in this order.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, "COCKPIT CAMERA SPEED", "numbers",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, "COCKPIT CAMERA MOMENTUM", "numbers",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, "CHASE CAMERA SPEED", "numbers",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, "CHASE CAMERA MOMENTUM", "numbers",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Drone rotation speed is the fifth field and is requested in Degrees, not in the
                // numbers unit used by the four fields before it.
                simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, "DRONE CAMERA SPEED ROTATION", "Degrees",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // 注册数据结构
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInternalCameraMSFS>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS);
            }
        }

        /// <summary>
        /// Builds the cockpit zoom definition under RecordFlightInternalZMSFS and binds it to the
        /// struct of the same name; it uses simConnect without a null check, so it must be called
        /// only while connected.
        /// </summary>
        public void RegisterDataDefineVarInternalZMSFS<T>(Enum definition, Enum counter, Type third)
        {
            // The same cockpit zoom variable is added twice, so the definition holds two
            // consecutive doubles, 16 bytes in all, and the bound struct needs two double fields
            // to match.
            simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalZMSFS, "COCKPIT CAMERA ZOOM", "numbers",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            simConnect.AddToDataDefinition(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalZMSFS, "COCKPIT CAMERA ZOOM", "numbers",
                   SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // 注册数据结构
            simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInternalZMSFS>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalZMSFS);
        }
    }
}
