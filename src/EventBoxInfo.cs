/// <summary>
/// Serializable event box: text and icon fields, one price as IdWithCount, and prize descriptions.
/// </summary>
[System.Serializable]
public struct EventBoxInfo
{
    public string id;
    public string name;
    public string desc;
    public string icon;
    public int custom_icon;
    public string adderess;
    public IdWithCount price;

    public IdWithDesc[] prize;
}
