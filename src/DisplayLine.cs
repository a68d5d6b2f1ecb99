/*
 * Draws a semi-transparent white line through a series of points, each a button, screen spot or
 * fish whose world position comes from DisplayManagers. The object survives scene loads, and
 * SetPos fetches the LineRenderer itself when it is missing, so SetPos can run before Start.
 */
using System.Linq;
using UnityEngine;

public class DisplayLine : MonoBehaviour
{
    LineRenderer lineRenderer;

    public void Start()
    {
        DontDestroyOnLoad(gameObject);
        lineRenderer = GetComponent<LineRenderer>();
    }

    public void SetPos(params DisplayPosition[] list)
    {
        if (lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }

        Vector3[] vec = new Vector3[list.Length];
        for (int i = 0; i < list.Length; i++)
        {
            vec[i] = Vector3.zero;
            switch (list[i].pos)
            {
                case PositionType.Screen:
                    DisplayManagers.GetInstance().GetButtonWorldPosition(list[i].lt, out vec[i]);
                    break;
                case PositionType.Button:
                    DisplayManagers.GetInstance().GetButtonWorldPosition(list[i].lt, out vec[i]);
                    break;
                case PositionType.Fish:
                    DisplayManagers.GetInstance().GetFishWorldPosition(list[i].lt, out vec[i]);
                    break;
            }
        }
        // Each SetPos call creates a new material with the Sprites/Default shader, tinted white at
        // 0.4 alpha.
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.material.color = new Color(Color.white.r, Color.white.g, Color.white.b, 0.4f);
        lineRenderer.SetWidth(0.1f, 0.1f);
        lineRenderer.SetVertexCount(vec.Count());
        for (int i = 0;i < vec.Count(); i++)
        {
            // Every point is lowered by 1.05 world units before it is set, so a fish at y = 2 is
            // drawn at y = 0.95.
            vec[i] -= new Vector3(0, 1.05f, 0);
            lineRenderer.SetPosition(i, vec[i]);
        }   
    }

    /// <summary>
    /// The z rotation is the given angle minus 90 degrees, so a rotation of 90 gives 0.
    /// </summary>
    public void SetRotation(float rotation)
    {
        gameObject.transform.localEulerAngles = new Vector3(0, 0, rotation - 90);
    }

    public void Update()
    {
        var p = GetComponent<LineRenderer>();
        var pos1 = p.GetPosition(0);
        p.SetPosition(0, pos1);
    }
}
