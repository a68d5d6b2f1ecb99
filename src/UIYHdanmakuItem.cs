/*
 * Moves one bullet comment from its spawn point to past the left edge of a fixed 1920-wide area,
 * whatever layout the spawner chose, and destroys it when the move time is up. init sets and sizes
 * the text, then roll picks the target and duration by type.
 */
using UnityEngine;

public class UIYHdanmakuItem : MonoBehaviour
{
    /// <summary>
    /// 弹幕类型
    /// </summary>
    private int danmakuType;
    /// <summary>
    /// 弹幕文字
    /// </summary>
    public UILabel label;
    /// <summary>
    /// 弹幕图片
    /// </summary>
    public UISprite danmakuSprite;
    /// <summary>
    /// 弹幕飞行时间
    /// </summary>
    public float danmakuRollDuration;
    /// <summary>
    /// 弹幕飞行终点X点
    /// </summary>
    public float roll_pox_x;
    private float game1_x = 1920f;

    public float danmakuRollDuration0 = 7f;
    public float danmakuRollDuration1 = 10f;
    public float danmakuRollDuration2 = 12f;
    
    void Start()
    {
        
    }
    void Update()
    {

    }
    public void init(int type, string text)
    {
        danmakuType = type;
        label.text = text;
        // The width is zeroed before MakePixelPerfect so the label is resized to fit the new text,
        // and roll then uses that width.
        label.width = 0;
        
        label.MakePixelPerfect();
        roll();
    }
    private void roll()
    {
       
        if (danmakuType == 3)
        {

            //传统全角
            UIWidget widget = label.GetComponent<UIWidget>();
            // The target x is half of 1920 to the left of the origin minus the label width, so the
            // text fully leaves view, e.g. a 300-wide label stops at -1260 after 7 seconds.
            roll_pox_x = -game1_x / 2 - widget.width;
            TweenPosition.Begin(gameObject, danmakuRollDuration0, new Vector3(roll_pox_x, gameObject.transform.localPosition.y, 0));
            danmakuRollDuration = danmakuRollDuration0;
        }
        else if (danmakuType == 4)
        {
            //头像文字结合
            UIWidget widget = danmakuSprite.GetComponent<UIWidget>();
            // The background sprite is made 200 wider than the label, and its width sets the
            // target, e.g. a 400-wide label gives a 600-wide sprite and a stop at -1560.
            widget.width = label.width +200;
            roll_pox_x = -game1_x / 2 - danmakuSprite.width;
            TweenPosition.Begin(gameObject, danmakuRollDuration1, new Vector3(roll_pox_x, gameObject.transform.localPosition.y, 0));
            danmakuRollDuration = danmakuRollDuration1;
        }
        else if (danmakuType == 5)
        {
            //火箭效果
            UIWidget widget = danmakuSprite.GetComponent<UIWidget>();
            widget.width = label.width + 200;
            roll_pox_x = -game1_x / 2 - danmakuSprite.width;
            TweenPosition.Begin(gameObject, danmakuRollDuration2, new Vector3(roll_pox_x, gameObject.transform.localPosition.y, 0));
            danmakuRollDuration = danmakuRollDuration2;
        }
        // The object is destroyed after the chosen duration; for a type outside 3 to 5 no tween
        // starts, and the delay is whatever danmakuRollDuration already holds.
        Destroy(gameObject,danmakuRollDuration);
    }
    
}
