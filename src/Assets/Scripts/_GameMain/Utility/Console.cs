/*
 * Wraps Unity's Debug logging. Each public method joins its arguments into one string through a
 * single shared static StringBuilder and passes that string to Debug.Log, LogWarning or LogError.
 * Every symbol named in the Conditional attributes is UNITY_EDITOR, so the compiler drops calls to
 * those methods wherever that symbol is not defined at the call site; only Error(Exception) has no
 * such attribute. The colored variants wrap a title or single arguments in rich-text color tags,
 * and the timing methods keep named stopwatches in a dictionary created on first use. Because the
 * builder and scratch fields are static, each join must finish before the next one begins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Debug = UnityEngine.Debug;

/// <summary>
/// 打印控制
/// </summary>
public class Console
{
    /// <summary>
    /// Appended after each argument. The joins then remove one trailing character, which with the
    /// default single space removes the whole trailing separator.
    /// </summary>
    public static string Separate = " ";

    const string UNITY_EDITOR = "UNITY_EDITOR";
    const string UNITY_IOS = "UNITY_IOS";
    const string UNITY_ANDROID = "UNITY_ANDROID";

    private const string CLOSE_ALL = "_";


    /// <summary>
    /// 是否使用日志
    /// </summary>
    const string IS_USE_LOG = UNITY_EDITOR;

    /// <summary>
    /// 开启Log
    /// </summary>
    const string LOG = UNITY_EDITOR;

    /// <summary>
    /// 开启Log_Temp
    /// </summary>
    const string LOG_TEMP = UNITY_EDITOR;

    /// <summary>
    /// 开启Log_Warn
    /// </summary>
    const string LOG_WARN = UNITY_EDITOR;

    /// <summary>
    /// 开启Log_Error
    /// </summary>
    const string LOG_ERROR = UNITY_EDITOR;

    /// <summary>
    /// 开启业务打印
    /// </summary>
    const string LOG_MODEL = UNITY_EDITOR;

    /// <summary>
    /// 开启Log_Color_
    /// </summary>
    const string LOG_COLOR = UNITY_EDITOR;

    /// <summary>
    /// 开启时间追踪
    /// </summary>
    const string LOG_TIME = UNITY_EDITOR;

    /// <summary>
    /// Loop counter and result holder shared by the join methods, kept static along with sb instead
    /// of being allocated on each call.
    /// </summary>
    private static int i;

    private static string s;

    /// <summary>
    /// Holds partial output between calls: ColorTitle writes its prefix here and relies on JoinArgs
    /// to append the rest, read the result and clear the builder.
    /// </summary>
    private static StringBuilder sb = new StringBuilder(); //复用减小gc

    #region 普通打印方法

    /// <summary>
    /// 打印log
    /// </summary>
    /// <param name="args"></param>
    [Conditional(LOG)]
    public static void Log(params object[] args)
    {
        Debug.Log(JoinArgs(args));
    }

    /// <summary>
    /// 打印warn
    /// </summary>
    /// <param name="args"></param>
    [Conditional(LOG_WARN)]
    public static void Warn(params object[] args)
    {
        Debug.LogWarning(JoinArgs(args));
    }

    /// <summary>
    /// 打印error
    /// </summary>
    /// <param name="args"></param>
    [Conditional(LOG_ERROR)]
    public static void Error(params object[] args)
    {
        Debug.LogError(JoinArgs(args));
    }

    /// <summary>
    /// 打印error
    /// </summary>
    /// <param name="e"></param>
    public static void Error(Exception e)
    {
        // Not marked Conditional, so unlike the params overloads this call stays in every build.
        Debug.LogError(e);
    }


    /// <summary>
    /// 拼接参数
    /// </summary>
    /// <param name="args"></param>
    private static string JoinArgs(object[] args)
    {
        // Example with Separate " ": args (1, "a") builds "1 a ", then one trailing character is
        // removed, giving "1 a". With no args nothing is removed, so any prefix already in sb,
        // such as ColorTitle's title and separator, is returned as it is.
        if (args.Length != 0)
        {
            i = 0;
            while (i < args.Length)
            {
                sb.Append(args[i]);
                sb.Append(Separate);
                i++;
            }

            sb.Remove(sb.Length - 1, 1);
        }

        s = sb.ToString();
        // Clearing after ToString leaves the shared builder empty for the next caller.
        sb.Clear();
        return s;
    }

    #endregion

    #region Log业务打印

    /// <summary>
    /// Uses its own LOG_TEMP symbol, separate from the LOG_MODEL methods below, though both resolve
    /// to UNITY_EDITOR.
    /// </summary>
    [Conditional(LOG_TEMP)] public static void Log_Temp(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cg, title, args));
    }

    /// <summary>
    /// Each numbered twin (Log_Mgr2, Log_Ctrler2 and so on) uses the same color and symbol as its
    /// base method, so their output looks the same.
    /// </summary>
    [Conditional(LOG_MODEL)] public static void Log_Mgr(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cw, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_Mgr2(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cw, title, args));
    }


    [Conditional(LOG_MODEL)] public static void Log_Ctrler(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cm, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_Ctrler2(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cm, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_Logic(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cb, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_Logic2(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cb, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_Data(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cy, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_Data2(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cy, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_UI(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cc, title, args));
    }

    [Conditional(LOG_MODEL)] public static void Log_UI2(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cc, title, args));
    }

    /// <summary>
    /// Takes the color as six hex digits without the leading #, the same form as the constants
    /// below, because ColorTitle inserts the # itself.
    /// </summary>
    [Conditional(LOG_MODEL)] public static void LogCT(string hex, string title, params object[] args)
    {
        Debug.Log(ColorTitle(hex, title, args));
    }

    /// <summary>
    /// Hex strings inserted after "&lt;color=#"; each Log_ letter method below uses the constant
    /// with the matching letter.
    /// </summary>
    const string cw = "ffffff";
    const string cr = "ff0000";
    const string cg = "00ff00";
    const string cb = "0000ff";
    const string cc = "00ffff";
    const string cy = "ffff00";
    const string cm = "ff00ff";
    const string ck = "000000";


    [Conditional(LOG_COLOR)] public static void Log_W(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cw, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_R(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cr, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_G(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cg, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_B(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cb, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_C(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cc, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_Y(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cy, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_M(string title, params object[] args)
    {
        Debug.Log(ColorTitle(cm, title, args));
    }

    [Conditional(LOG_COLOR)] public static void Log_K(string title, params object[] args)
    {
        Debug.Log(ColorTitle(ck, title, args));
    }

    /// <summary>
    /// Example: ColorTitle(cg, "Load", [3]) writes "&lt;color=#00ff00&gt;Load&lt;/color&gt; " into
    /// sb, then JoinArgs appends "3 " and trims one character, returning
    /// "&lt;color=#00ff00&gt;Load&lt;/color&gt; 3".
    /// </summary>
    private static string ColorTitle(string color, string title, object[] args)
    {
        sb.Append("<color=#");
        sb.Append(color);
        sb.Append(">");
        sb.Append(title);
        sb.Append("</color>");
        sb.Append(Separate);
        return JoinArgs(args);
    }

    #endregion

    #region 颜色打印专用方法

    /// <summary>
    /// 彩色打印log
    /// </summary>
    /// <param name="args"></param>
    [Conditional(LOG)]
    public static void LogC(params object[] args)
    {
        Debug.Log(JoinArgsColor(args));
    }

    /// <summary>
    /// Opens a tag with the given hex color and sets withColorHead, so the first non-Color argument
    /// in the join that follows is closed with &lt;/color&gt;. Returns "" for empty args before
    /// touching sb.
    /// </summary>
    private static string JoinArgsColor(string color, object[] args)
    {
        if (args.Length == 0)
        {
            return "";
        }

        sb.Append("<color=#");
        sb.Append(color);
        sb.Append(">");
        withColorHead = true;
        return JoinArgsColor(args);
    }

    /// <summary>
    /// State carried across the loop and the helper calls; withColorHead records that a color tag
    /// is open and still needs its closing tag.
    /// </summary>
    private static object arg;
    private static bool withColorHead = false;

    /// <summary>
    /// 拼接带颜色的参数
    /// </summary>
    /// <param name="args"></param>
    private static string JoinArgsColor(object[] args)
    {
        // Empty args return at once and leave sb untouched.
        if (args.Length == 0)
        {
            return "";
        }

        i = 0;
        while (i < args.Length)
        {
            arg = args[i];

            // A Color argument prints nothing itself. It opens a tag that the next non-Color
            // argument closes, so it colors only that one argument. Example: LogC(Color.red, "hp",
            // 5) gives "<color=#ff0000>hp</color> 5".
            if (arg is UnityEngine.Color)
            {
                AppendColorHead((UnityEngine.Color)arg);
            }
            else
            {
                sb.Append(arg);
                if (withColorHead)
                {
                    AppendColorTail();
                }

                sb.Append(Separate);
            }

            i++;
        }

        // A Color with no text after it leaves a tag open. The tag is closed here and a separator
        // is added, so the trim below removes that separator and not part of the tag; ("a",
        // Color.red) ends as "a <color=#ff0000></color>".
        if (withColorHead)
        {
            AppendColorTail();
            sb.Append(Separate);
        }
        sb.Remove(sb.Length - 1, 1);
        // Drops the reference to the last argument so the static field does not keep it alive.
        arg = null;
        s = sb.ToString();
        sb.Clear();
        return s;
    }

    private static void AppendColorHead(UnityEngine.Color c)
    {
        sb.Append("<color=#");
        AppendColor(c);
        sb.Append(">");
        withColorHead = true;
    }

    private static void AppendColor(UnityEngine.Color c)
    {
        // Each channel is scaled by 255, truncated to an int and written as two lowercase hex
        // digits; 1.0 gives "ff", and 0.5 gives 127, written "7f".
        sb.Append(((int)(c.r * 255f)).ToString("x2")); //减小gc
        sb.Append(((int)(c.g * 255f)).ToString("x2"));
        sb.Append(((int)(c.b * 255f)).ToString("x2"));
    }

    private static void AppendColorTail()
    {
        sb.Append("</color>");
        withColorHead = false;
    }

    #endregion

    #region 时间追踪

    /// <summary>
    /// Created on the first Time call and keyed by mark; the parameterless overloads use "-".
    /// </summary>
    private static Dictionary<string, Stopwatch> times;

    [Conditional(LOG_TIME)]
    public static void Time()
    {
        _Time("-");
    }

    [Conditional(LOG_TIME)]
    public static void TimeEnd()
    {
        _TimeEnd("-");
    }

    [Conditional(LOG_TIME)]
    public static void Time(string mark)
    {
        _Time(mark);
    }

    [Conditional(LOG_TIME)]
    public static void TimeEnd(string mark)
    {
        _TimeEnd(mark);
    }

    static void _Time(string mark)
    {
        if (times == null)
        {
            times = new Dictionary<string, Stopwatch>();
        }

        // A new stopwatch replaces any running one under the same mark, so calling Time(mark)
        // again restarts the measurement.
        Stopwatch stopwatch = new Stopwatch();
        times[mark] = stopwatch;
        stopwatch.Start();
    }

    static void _TimeEnd(string mark)
    {
        Stopwatch stopwatch;
        // A mark with no entry returns without effect. Otherwise its stopwatch is stopped and
        // removed, so the mark can be used again.
        if (!times.TryGetValue(mark, out stopwatch)) return;
        stopwatch.Stop();
        times.Remove(mark);
    }

    #endregion
}
