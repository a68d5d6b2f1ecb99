/*
 * Unity asset holding debug switches and values: log-file writing, a substitute UDID, monitor
 * overlays, the info log and command-line login arguments.
 */
using UnityEngine;

public class DebugSetting : ScriptableObject
{
    
    public  bool IsWriteLogFile;
    public bool IsUsingNewUDID;
    public string newUDID;

    public bool IsGCWatchInfo; //是否加载检测插件
    public bool IsGCShowPING; //是否加载检测插件
    public bool IsGCShowFPS; //是否加载检测插件
    public bool ISShowInfoLog; //日志控制器

    public bool DonotUpdateUserDatabase;//是否限制用户库和设备库更新
    public bool IsTestCommandLineLogin;
    public string[] commandLineArgs;
}
