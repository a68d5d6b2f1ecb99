/// <summary>
/// Command-line argument keys; UnNamed is 0 and MacUUID is 4.
/// </summary>
public enum CommandLineArgsKey
{
    UnNamed,
    UserName,
    UserSign,
    LoginType,
    MacUUID
}
