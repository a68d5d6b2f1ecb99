/// <summary>
/// The player's bag as the NG/PK controls read it, handed on to GameCenter.NowUser's items; an item
/// is asked for by its number, which is its id as text.
/// </summary>
public class UserItemInfoManager
{
    static UserItemInfoManager instance;

    public static UserItemInfoManager GetInstance()
    {
        if (instance == null)
        {
            instance = new UserItemInfoManager();
        }
        return instance;
    }

    public CellChangeMsgData GetItemDataById(int id)
    {
        return new CellChangeMsgData { Count = GameCenter.NowUser.GetItemCount(id.ToString()) };
    }
}

public class CellChangeMsgData
{
    public int Count;
}
