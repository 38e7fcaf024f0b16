/*
 * Draws a row of page-indicator dots cloned from a template, centred on this transform. The active
 * page's dot gets the On material and the others get Off. Setting NumberOfPages, or its alias
 * Pages, destroys and rebuilds all clones and resets the active page to 0. Awake hides the
 * template and builds ten. Clones are destroyed when the component is disabled or destroyed, with
 * Destroy in play mode and DestroyImmediate otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelDots : MonoBehaviour
{
    private int activePage;
    public GameObject background;
    private List<GameObject> dots;
    public GameObject dot;
    public Vector2 dotSize = new Vector2(0.1f, 0.1f);
    private int numberOfPages;
    public Material On;
    public Material Off;
    public float spaceBetweenDots = 0.01f;

    private void AlignDots()
    {
        // dotSize.x acts as a half-width, so each dot spans 2x. For example, 3 dots with x = 0.1
        // and spacing 0.01 give a length of 0.62 and a step of 0.21, with centres at -0.21, 0 and
        // 0.21.
        float lengthOnDots = this.dots.Count * this.dotSize.x * 2f + (this.dots.Count - 1) * this.spaceBetweenDots;
        float stepByLength = this.spaceBetweenDots + this.dotSize.x * 2f;
        float dotStartLength = -lengthOnDots / 2f + this.dotSize.x;
        for (int i = 0; i < this.dots.Count; i++)
        {
            this.dots[i].transform.localScale = new Vector3(this.dotSize.x, this.dotSize.y, 1f);
            this.dots[i].transform.localPosition = new Vector3(dotStartLength, 0f, 0f);
            dotStartLength += stepByLength;
        }
        if (background != null)
        {
            background.transform.localScale = new Vector3(lengthOnDots, this.dotSize.y * 2f + 0.01f, 1f);
        }
    }

    private void Awake()
    {
        this.dot.active = false;
        this.NumberOfPages = 10;
    }

    private void ClearDots()
    {
        if (this.dots != null)
        {
            if (Application.isPlaying)
            {
                foreach (GameObject dotCopy in this.dots)
                {
                    Object.Destroy(dotCopy);
                }
            }
            else
            {
                foreach (GameObject dotCopy in this.dots)
                {
                    Object.DestroyImmediate(dotCopy);
                }
            }
            this.dots.Clear();
        }
    }

    private void CreateDots()
    {
        // The list is created on the first build, so ClearDots and the ActivePage setter have a
        // list to work on.
        if (this.dots == null)
        {
            this.dots = new List<GameObject>();
        }
        this.ClearDots();
        for (int i = 0; i < this.numberOfPages; i++)
        {
            GameObject dotCopy = (GameObject)Object.Instantiate(this.dot);
            dotCopy.active = true;
            dotCopy.transform.parent = base.transform;
            this.dots.Add(dotCopy);
        }
        this.AlignDots();
        this.ActivePage = 0;
    }

    private void OnDestroy()
    {
        this.ClearDots();
    }

    private void OnDisable()
    {
        this.ClearDots();
    }

    public int ActivePage
    {
        get
        {
            return this.activePage;
        }
        set
        {
            this.activePage = value;
            for (int i = 0; i < this.dots.Count; i++)
            {
                // Only the dot whose index equals activePage gets On. An index outside 0..Count-1
                // leaves every dot Off.
                this.dots[i].renderer.material = (i != this.activePage) ? this.Off : this.On;
            }
        }
    }

    public int NumberOfPages
    {
        get
        {
            return this.numberOfPages;
        }
        set
        {
            this.numberOfPages = value;
            this.CreateDots();
        }
    }

    public int Pages
    {
        get
        {
            return this.NumberOfPages;
        }
        set
        {
            this.NumberOfPages = value;
        }
    }
}
