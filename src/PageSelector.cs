/*
 * Shows one page at a time by scaling each PageSelectorPivot. Every frame the selected page fades
 * in and the others fade out. Setting SelectedPage changes only the index, and the fade follows
 * over later frames. ForcePageSwitch jumps straight to the end state.
 */
using UnityEngine;

public class PageSelector : MonoBehaviour
{
    public PageSelectorPivot[] pages;
    private int selectedPage;

    public void ForcePageSwitch()
    {
        for (int i = 0; i < this.pages.Length; i++)
        {
            if (this.selectedPage == i)
            {
                this.pages[i].FadeProgress = 1f;
                this.pages[i].FadeIn(0f);
            }
            else
            {
                this.pages[i].FadeProgress = 0.1f;
                this.pages[i].FadeOut(0.1f);
            }
        }
    }

    private void Update()
    {
        // At 60 fps, deltaTime is about 0.0167. That gives a fade-in step of 0.05 and a fade-out
        // step of 0.2 per frame, so about 20 frames in versus 5 out.
        float speed = Time.deltaTime * 3f;
        for (int i = 0; i < this.pages.Length; i++)
        {
            if (this.selectedPage == i)
            {
                this.pages[i].FadeIn(speed);
            }
            else
            {
                this.pages[i].FadeOut(speed * 4f);
            }
        }
    }

    public int SelectedPage
    {
        get
        {
            return this.selectedPage;
        }
        set
        {
            this.selectedPage = value;
        }
    }
}
