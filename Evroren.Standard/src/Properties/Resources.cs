namespace Evroren.Standard.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    [CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evroren.Standard.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Angle_ChartSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_ChartSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_DiameterSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_DiameterSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_EclLongitudeSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_EclLongitudeSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_LatitudeSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_LatitudeSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_SecondsSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_SecondsSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_SignedSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_SignedSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_SmallDiameterSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_SmallDiameterSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_SmallSpeedSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_SmallSpeedSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_SpeedSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_SpeedSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_SymbolFormat {
            get {
                return ResourceManager.GetString("Angle_SymbolFormat", resourceCulture);
            }
        }
        
        internal static string Angle_TimeSymbolFormat {
            get {
                return ResourceManager.GetString("Angle_TimeSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Aspect_Biquintile {
            get {
                return ResourceManager.GetString("Aspect_Biquintile", resourceCulture);
            }
        }
        
        internal static string Aspect_Conjunction {
            get {
                return ResourceManager.GetString("Aspect_Conjunction", resourceCulture);
            }
        }
        
        internal static string Aspect_Opposition {
            get {
                return ResourceManager.GetString("Aspect_Opposition", resourceCulture);
            }
        }
        
        internal static string Aspect_Quincunx {
            get {
                return ResourceManager.GetString("Aspect_Quincunx", resourceCulture);
            }
        }
        
        internal static string Aspect_Quintile {
            get {
                return ResourceManager.GetString("Aspect_Quintile", resourceCulture);
            }
        }
        
        internal static string Aspect_Semisextile {
            get {
                return ResourceManager.GetString("Aspect_Semisextile", resourceCulture);
            }
        }
        
        internal static string Aspect_Semisquare {
            get {
                return ResourceManager.GetString("Aspect_Semisquare", resourceCulture);
            }
        }
        
        internal static string Aspect_Sesquiquadrate {
            get {
                return ResourceManager.GetString("Aspect_Sesquiquadrate", resourceCulture);
            }
        }
        
        internal static string Aspect_Sextile {
            get {
                return ResourceManager.GetString("Aspect_Sextile", resourceCulture);
            }
        }
        
        internal static string Aspect_Square {
            get {
                return ResourceManager.GetString("Aspect_Square", resourceCulture);
            }
        }
        
        internal static string Aspect_Trine {
            get {
                return ResourceManager.GetString("Aspect_Trine", resourceCulture);
            }
        }
        
        internal static string Axis_Ascendant {
            get {
                return ResourceManager.GetString("Axis_Ascendant", resourceCulture);
            }
        }
        
        internal static string Axis_Coascendant {
            get {
                return ResourceManager.GetString("Axis_Coascendant", resourceCulture);
            }
        }
        
        internal static string Axis_Descendant {
            get {
                return ResourceManager.GetString("Axis_Descendant", resourceCulture);
            }
        }
        
        internal static string Axis_EastPoint {
            get {
                return ResourceManager.GetString("Axis_EastPoint", resourceCulture);
            }
        }
        
        internal static string Axis_ImumCoeli {
            get {
                return ResourceManager.GetString("Axis_ImumCoeli", resourceCulture);
            }
        }
        
        internal static string Axis_MediumCoeli {
            get {
                return ResourceManager.GetString("Axis_MediumCoeli", resourceCulture);
            }
        }
        
        internal static string Axis_PolarAscendant {
            get {
                return ResourceManager.GetString("Axis_PolarAscendant", resourceCulture);
            }
        }
        
        internal static string Axis_Vertex {
            get {
                return ResourceManager.GetString("Axis_Vertex", resourceCulture);
            }
        }
        
        internal static string BaseCalc_00 {
            get {
                return ResourceManager.GetString("BaseCalc_00", resourceCulture);
            }
        }
        
        internal static string BaseCalc_01 {
            get {
                return ResourceManager.GetString("BaseCalc_01", resourceCulture);
            }
        }
        
        internal static string BaseCalc_02 {
            get {
                return ResourceManager.GetString("BaseCalc_02", resourceCulture);
            }
        }
        
        internal static string BaseCalc_03 {
            get {
                return ResourceManager.GetString("BaseCalc_03", resourceCulture);
            }
        }
        
        internal static string BaseCalc_04 {
            get {
                return ResourceManager.GetString("BaseCalc_04", resourceCulture);
            }
        }
        
        internal static string BaseCalc_05 {
            get {
                return ResourceManager.GetString("BaseCalc_05", resourceCulture);
            }
        }
        
        internal static string BaseCalc_06 {
            get {
                return ResourceManager.GetString("BaseCalc_06", resourceCulture);
            }
        }
        
        internal static string BaseCalc_07 {
            get {
                return ResourceManager.GetString("BaseCalc_07", resourceCulture);
            }
        }
        
        internal static string Dignity_Detriment {
            get {
                return ResourceManager.GetString("Dignity_Detriment", resourceCulture);
            }
        }
        
        internal static string Dignity_Dignity {
            get {
                return ResourceManager.GetString("Dignity_Dignity", resourceCulture);
            }
        }
        
        internal static string Dignity_Exaltation {
            get {
                return ResourceManager.GetString("Dignity_Exaltation", resourceCulture);
            }
        }
        
        internal static string Dignity_Fall {
            get {
                return ResourceManager.GetString("Dignity_Fall", resourceCulture);
            }
        }
        
        internal static string Dignity_Power {
            get {
                return ResourceManager.GetString("Dignity_Power", resourceCulture);
            }
        }
        
        internal static string ElementCategory_Asteroid {
            get {
                return ResourceManager.GetString("ElementCategory_Asteroid", resourceCulture);
            }
        }
        
        internal static string ElementCategory_Axis {
            get {
                return ResourceManager.GetString("ElementCategory_Axis", resourceCulture);
            }
        }
        
        internal static string ElementCategory_Fictitious {
            get {
                return ResourceManager.GetString("ElementCategory_Fictitious", resourceCulture);
            }
        }
        
        internal static string ElementCategory_FixedStar {
            get {
                return ResourceManager.GetString("ElementCategory_FixedStar", resourceCulture);
            }
        }
        
        internal static string ElementCategory_House {
            get {
                return ResourceManager.GetString("ElementCategory_House", resourceCulture);
            }
        }
        
        internal static string ElementCategory_Node {
            get {
                return ResourceManager.GetString("ElementCategory_Node", resourceCulture);
            }
        }
        
        internal static string ElementCategory_Planet {
            get {
                return ResourceManager.GetString("ElementCategory_Planet", resourceCulture);
            }
        }
        
        internal static string ElementCategory_Sign {
            get {
                return ResourceManager.GetString("ElementCategory_Sign", resourceCulture);
            }
        }
        
        internal static string House_1 {
            get {
                return ResourceManager.GetString("House_1", resourceCulture);
            }
        }
        
        internal static string House_10 {
            get {
                return ResourceManager.GetString("House_10", resourceCulture);
            }
        }
        
        internal static string House_11 {
            get {
                return ResourceManager.GetString("House_11", resourceCulture);
            }
        }
        
        internal static string House_12 {
            get {
                return ResourceManager.GetString("House_12", resourceCulture);
            }
        }
        
        internal static string House_2 {
            get {
                return ResourceManager.GetString("House_2", resourceCulture);
            }
        }
        
        internal static string House_3 {
            get {
                return ResourceManager.GetString("House_3", resourceCulture);
            }
        }
        
        internal static string House_4 {
            get {
                return ResourceManager.GetString("House_4", resourceCulture);
            }
        }
        
        internal static string House_5 {
            get {
                return ResourceManager.GetString("House_5", resourceCulture);
            }
        }
        
        internal static string House_6 {
            get {
                return ResourceManager.GetString("House_6", resourceCulture);
            }
        }
        
        internal static string House_7 {
            get {
                return ResourceManager.GetString("House_7", resourceCulture);
            }
        }
        
        internal static string House_8 {
            get {
                return ResourceManager.GetString("House_8", resourceCulture);
            }
        }
        
        internal static string House_9 {
            get {
                return ResourceManager.GetString("House_9", resourceCulture);
            }
        }
        
        internal static string HouseElem_1 {
            get {
                return ResourceManager.GetString("HouseElem_1", resourceCulture);
            }
        }
        
        internal static string HouseElem_2 {
            get {
                return ResourceManager.GetString("HouseElem_2", resourceCulture);
            }
        }
        
        internal static string HouseElem_3 {
            get {
                return ResourceManager.GetString("HouseElem_3", resourceCulture);
            }
        }
        
        internal static string HouseElem_4 {
            get {
                return ResourceManager.GetString("HouseElem_4", resourceCulture);
            }
        }
        
        internal static string HouseQuad_1 {
            get {
                return ResourceManager.GetString("HouseQuad_1", resourceCulture);
            }
        }
        
        internal static string HouseQuad_2 {
            get {
                return ResourceManager.GetString("HouseQuad_2", resourceCulture);
            }
        }
        
        internal static string HouseQuad_3 {
            get {
                return ResourceManager.GetString("HouseQuad_3", resourceCulture);
            }
        }
        
        internal static string HouseSystem_Equal {
            get {
                return ResourceManager.GetString("HouseSystem_Equal", resourceCulture);
            }
        }
        
        internal static string HouseSystem_Horizon {
            get {
                return ResourceManager.GetString("HouseSystem_Horizon", resourceCulture);
            }
        }
        
        internal static string HouseSystem_Meridian {
            get {
                return ResourceManager.GetString("HouseSystem_Meridian", resourceCulture);
            }
        }
        
        internal static string HouseSystem_Porphyry {
            get {
                return ResourceManager.GetString("HouseSystem_Porphyry", resourceCulture);
            }
        }
        
        internal static string HouseSystem_WholeSign {
            get {
                return ResourceManager.GetString("HouseSystem_WholeSign", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Chart {
            get {
                object obj = ResourceManager.GetObject("Icon_Chart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Table {
            get {
                object obj = ResourceManager.GetObject("Icon_Table", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MotionDir_Direct {
            get {
                return ResourceManager.GetString("MotionDir_Direct", resourceCulture);
            }
        }
        
        internal static string MotionDir_Retrograde {
            get {
                return ResourceManager.GetString("MotionDir_Retrograde", resourceCulture);
            }
        }
        
        internal static string ParallelAspect_Contraparallel {
            get {
                return ResourceManager.GetString("ParallelAspect_Contraparallel", resourceCulture);
            }
        }
        
        internal static string ParallelAspect_Parallel {
            get {
                return ResourceManager.GetString("ParallelAspect_Parallel", resourceCulture);
            }
        }
        
        internal static string Planet_DescNode {
            get {
                return ResourceManager.GetString("Planet_DescNode", resourceCulture);
            }
        }
        
        internal static string Planet_Earth {
            get {
                return ResourceManager.GetString("Planet_Earth", resourceCulture);
            }
        }
        
        internal static string Planet_Jupiter {
            get {
                return ResourceManager.GetString("Planet_Jupiter", resourceCulture);
            }
        }
        
        internal static string Planet_Mars {
            get {
                return ResourceManager.GetString("Planet_Mars", resourceCulture);
            }
        }
        
        internal static string Planet_Mercury {
            get {
                return ResourceManager.GetString("Planet_Mercury", resourceCulture);
            }
        }
        
        internal static string Planet_Moon {
            get {
                return ResourceManager.GetString("Planet_Moon", resourceCulture);
            }
        }
        
        internal static string Planet_Neptune {
            get {
                return ResourceManager.GetString("Planet_Neptune", resourceCulture);
            }
        }
        
        internal static string Planet_Node {
            get {
                return ResourceManager.GetString("Planet_Node", resourceCulture);
            }
        }
        
        internal static string Planet_Pluto {
            get {
                return ResourceManager.GetString("Planet_Pluto", resourceCulture);
            }
        }
        
        internal static string Planet_Saturn {
            get {
                return ResourceManager.GetString("Planet_Saturn", resourceCulture);
            }
        }
        
        internal static string Planet_Sun {
            get {
                return ResourceManager.GetString("Planet_Sun", resourceCulture);
            }
        }
        
        internal static string Planet_Uranus {
            get {
                return ResourceManager.GetString("Planet_Uranus", resourceCulture);
            }
        }
        
        internal static string Planet_Venus {
            get {
                return ResourceManager.GetString("Planet_Venus", resourceCulture);
            }
        }
        
        internal static string Planet_Vulcan {
            get {
                return ResourceManager.GetString("Planet_Vulcan", resourceCulture);
            }
        }
        
        internal static string Positions_00 {
            get {
                return ResourceManager.GetString("Positions_00", resourceCulture);
            }
        }
        
        internal static string Positions_01 {
            get {
                return ResourceManager.GetString("Positions_01", resourceCulture);
            }
        }
        
        internal static string Positions_02 {
            get {
                return ResourceManager.GetString("Positions_02", resourceCulture);
            }
        }
        
        internal static string Positions_03 {
            get {
                return ResourceManager.GetString("Positions_03", resourceCulture);
            }
        }
        
        internal static string Positions_04 {
            get {
                return ResourceManager.GetString("Positions_04", resourceCulture);
            }
        }
        
        internal static string Positions_05 {
            get {
                return ResourceManager.GetString("Positions_05", resourceCulture);
            }
        }
        
        internal static string Positions_06 {
            get {
                return ResourceManager.GetString("Positions_06", resourceCulture);
            }
        }
        
        internal static string Positions_07 {
            get {
                return ResourceManager.GetString("Positions_07", resourceCulture);
            }
        }
        
        internal static string Positions_08 {
            get {
                return ResourceManager.GetString("Positions_08", resourceCulture);
            }
        }
        
        internal static string Positions_09 {
            get {
                return ResourceManager.GetString("Positions_09", resourceCulture);
            }
        }
        
        internal static string Positions_10 {
            get {
                return ResourceManager.GetString("Positions_10", resourceCulture);
            }
        }
        
        internal static string PrintPage_Chart {
            get {
                return ResourceManager.GetString("PrintPage_Chart", resourceCulture);
            }
        }
        
        internal static string Relation_Aspect {
            get {
                return ResourceManager.GetString("Relation_Aspect", resourceCulture);
            }
        }
        
        internal static string Relation_InSign {
            get {
                return ResourceManager.GetString("Relation_InSign", resourceCulture);
            }
        }
        
        internal static string Relation_MotionDir {
            get {
                return ResourceManager.GetString("Relation_MotionDir", resourceCulture);
            }
        }
        
        internal static string Relation_ParallelAspect {
            get {
                return ResourceManager.GetString("Relation_ParallelAspect", resourceCulture);
            }
        }
        
        internal static string Sign_01 {
            get {
                return ResourceManager.GetString("Sign_01", resourceCulture);
            }
        }
        
        internal static string Sign_02 {
            get {
                return ResourceManager.GetString("Sign_02", resourceCulture);
            }
        }
        
        internal static string Sign_03 {
            get {
                return ResourceManager.GetString("Sign_03", resourceCulture);
            }
        }
        
        internal static string Sign_04 {
            get {
                return ResourceManager.GetString("Sign_04", resourceCulture);
            }
        }
        
        internal static string Sign_05 {
            get {
                return ResourceManager.GetString("Sign_05", resourceCulture);
            }
        }
        
        internal static string Sign_06 {
            get {
                return ResourceManager.GetString("Sign_06", resourceCulture);
            }
        }
        
        internal static string Sign_07 {
            get {
                return ResourceManager.GetString("Sign_07", resourceCulture);
            }
        }
        
        internal static string Sign_08 {
            get {
                return ResourceManager.GetString("Sign_08", resourceCulture);
            }
        }
        
        internal static string Sign_09 {
            get {
                return ResourceManager.GetString("Sign_09", resourceCulture);
            }
        }
        
        internal static string Sign_10 {
            get {
                return ResourceManager.GetString("Sign_10", resourceCulture);
            }
        }
        
        internal static string Sign_11 {
            get {
                return ResourceManager.GetString("Sign_11", resourceCulture);
            }
        }
        
        internal static string Sign_12 {
            get {
                return ResourceManager.GetString("Sign_12", resourceCulture);
            }
        }
        
        internal static string SignElem_1 {
            get {
                return ResourceManager.GetString("SignElem_1", resourceCulture);
            }
        }
        
        internal static string SignElem_2 {
            get {
                return ResourceManager.GetString("SignElem_2", resourceCulture);
            }
        }
        
        internal static string SignElem_3 {
            get {
                return ResourceManager.GetString("SignElem_3", resourceCulture);
            }
        }
        
        internal static string SignElem_4 {
            get {
                return ResourceManager.GetString("SignElem_4", resourceCulture);
            }
        }
        
        internal static string SignQuad_1 {
            get {
                return ResourceManager.GetString("SignQuad_1", resourceCulture);
            }
        }
        
        internal static string SignQuad_2 {
            get {
                return ResourceManager.GetString("SignQuad_2", resourceCulture);
            }
        }
        
        internal static string SignQuad_3 {
            get {
                return ResourceManager.GetString("SignQuad_3", resourceCulture);
            }
        }
        
        internal static string Time_ShortSymbolFormat {
            get {
                return ResourceManager.GetString("Time_ShortSymbolFormat", resourceCulture);
            }
        }
        
        internal static string Time_SymbolFormat {
            get {
                return ResourceManager.GetString("Time_SymbolFormat", resourceCulture);
            }
        }
        
        internal static string View_Aspects {
            get {
                return ResourceManager.GetString("View_Aspects", resourceCulture);
            }
        }
        
        internal static string View_Asteroids {
            get {
                return ResourceManager.GetString("View_Asteroids", resourceCulture);
            }
        }
        
        internal static string View_BaseCalc {
            get {
                return ResourceManager.GetString("View_BaseCalc", resourceCulture);
            }
        }
        
        internal static string View_Chart {
            get {
                return ResourceManager.GetString("View_Chart", resourceCulture);
            }
        }
        
        internal static string View_FixedStars {
            get {
                return ResourceManager.GetString("View_FixedStars", resourceCulture);
            }
        }
        
        internal static string View_Glahn {
            get {
                return ResourceManager.GetString("View_Glahn", resourceCulture);
            }
        }
        
        internal static string View_Graphs {
            get {
                return ResourceManager.GetString("View_Graphs", resourceCulture);
            }
        }
        
        internal static string View_Houses {
            get {
                return ResourceManager.GetString("View_Houses", resourceCulture);
            }
        }
        
        internal static string View_HouseScores {
            get {
                return ResourceManager.GetString("View_HouseScores", resourceCulture);
            }
        }
        
        internal static string View_Midpoints {
            get {
                return ResourceManager.GetString("View_Midpoints", resourceCulture);
            }
        }
        
        internal static string View_ParallelAspects {
            get {
                return ResourceManager.GetString("View_ParallelAspects", resourceCulture);
            }
        }
        
        internal static string View_Planets {
            get {
                return ResourceManager.GetString("View_Planets", resourceCulture);
            }
        }
        
        internal static string View_Progressions {
            get {
                return ResourceManager.GetString("View_Progressions", resourceCulture);
            }
        }
        
        internal static string View_SignScores {
            get {
                return ResourceManager.GetString("View_SignScores", resourceCulture);
            }
        }
        
        internal static string View_Synastry {
            get {
                return ResourceManager.GetString("View_Synastry", resourceCulture);
            }
        }
    }
}
