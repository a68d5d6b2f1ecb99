/*
 * Spawns scrolling bullet comments for the mini-games. Start sizes and places the panel for the
 * current NowSmallGameType and records the layout width in game_x. init clones one of three
 * templates by comment type and places it half that width from the panel origin, where
 * UIYHdanmakuItem takes over its movement.
 */
using UnityEngine;

public class UIYHdanmakuControl : MonoBehaviour
{

    public GameObject text1;
    public GameObject text2;
    public GameObject text3;
    /// <summary>
    /// Clip widths for the layouts that Start chooses between.
    /// </summary>
    private float game0_x = 1540f;
    private float game1_x = 1920f;
    private float game2_x = 1360f;
    private float game3_x = 1360f;
    /// <summary>
    /// Width of the chosen layout; it stays 0 for game types other than 4 to 7, which places
    /// spawned items at x = 0.
    /// </summary>
    private float game_x;
    // Use this for initialization
    void Start()
    {
        // Type 4 uses 1920 by 1080 at the origin, type 5 uses 1360 by 830 offset to (-280, 120),
        // and types 6 and 7 share 1540 by 880 at (-180, 90).
        if (GameCenter.NowSmallGameType == 4)
        {
            UIPanel mPanel = gameObject.GetComponent<UIPanel>();
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            mPanel.SetRect(0, 0, game1_x, 1080);//1920
            game_x = game1_x;
        }
        else if (GameCenter.NowSmallGameType == 5)
        {
            UIPanel mPanel = gameObject.GetComponent<UIPanel>();
            gameObject.transform.localPosition = new Vector3(-280, 120, 0);
            mPanel.SetRect(0, 0, game2_x, 830);//1360,830
            game_x = game2_x;
        }
        else if (GameCenter.NowSmallGameType == 6)
        {
            UIPanel mPanel = gameObject.GetComponent<UIPanel>();
            gameObject.transform.localPosition = new Vector3(-180, 90, 0);
            mPanel.SetRect(0, 0, game0_x, 880);//1540,880
            game_x = game0_x;
        }
        else if (GameCenter.NowSmallGameType == 7)
        {
            UIPanel mPanel = gameObject.GetComponent<UIPanel>();
            gameObject.transform.localPosition = new Vector3(-180, 90, 0);
            mPanel.SetRect(0, 0, game0_x, 880);//1540,880
            game_x = game0_x;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 弹幕初始化
    /// </summary>
    public void init(int type, string text)
    {
        // Types 3, 4 and 5 map to the templates text1, text2 and text3; any other type spawns
        // nothing.
        if (type == 3)
        {
            GameObject prefab = Instantiate(text1, transform) as GameObject;

            prefab.transform.parent = transform;

            UIYHdanmakuItem itemInfo = prefab.GetComponent<UIYHdanmakuItem>();
                        
            // Starts half a layout width right of the origin, e.g. 680 in type 5 games, at a
            // random height from 100 to 349, since the integer Random.Range excludes its maximum.
            itemInfo.transform.localPosition = new Vector3(game_x/2, (float)Random.Range(100, 350), 0);
           
            itemInfo.init(type, text);
            
        }
        else if (type == 4)
        {
            GameObject prefab = Instantiate(text2, transform) as GameObject;
            
            prefab.transform.parent = transform;

            UIYHdanmakuItem itemInfo = prefab.GetComponent<UIYHdanmakuItem>();
           
            itemInfo.transform.localPosition = new Vector3(game_x / 2, (float)Random.Range(100, 350), 0);
            
            itemInfo.init(type, text);
                       
        }
        else if (type == 5)
        {
            GameObject prefab = Instantiate(text3, transform) as GameObject;
            
            prefab.transform.parent = transform;

            UIYHdanmakuItem itemInfo = prefab.GetComponent<UIYHdanmakuItem>();

            itemInfo.transform.localPosition = new Vector3(game_x / 2, (float)Random.Range(100, 350), 0);
            
            itemInfo.init(type, text);
           
        }
    }

}
