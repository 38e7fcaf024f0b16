/*
 * Button group that scrolls a panel when its selection changes. Refresh finds the first scrollable
 * horizontal panel under the selection roots. OnSelectedChanged works out a start and a target
 * scroll from the selected item's height and starts a fiber that eases between them over 0.3
 * seconds, ending any scroll still running. A change in group membership also stops a running
 * scroll.
 */
using Fibers;
using System.Collections;
using UnityEngine;

public class ScrollGroup : ButtonGroup
{
    Fiber scrollFiber;
    UIScrollableHorizontalPanelBase scrollPanel;
    
    protected override void OnIsInGroupChanged()
    {
        if(scrollFiber != null)
            scrollFiber.Terminate();
    }
    
    protected override void OnSelectedChanged(Transform previous, Transform current)
    {
        base.OnSelectedChanged(previous, current);
        if(current != null && scrollPanel != null)
        {
            // The start is the scroll root's y plus half the panel height; the target is the
            // selected item's height relative to the panel minus that start, and it is passed
            // negated.
            var sourceHeight = scrollPanel.ScrollRoot.localPosition.y + scrollPanel.size.y * 0.5f;
            var destHeight = current.position.y - scrollPanel.transform.position.y - sourceHeight;
            
            if(scrollFiber != null)
                scrollFiber.Terminate();
            
            scrollFiber = new Fiber(ScrollToPosition(sourceHeight, -destHeight));
        }
    }
    
    public override void Refresh()
    {
        base.Refresh();
        scrollPanel = null;
        // Searches only until a panel is found; later roots are skipped.
        foreach(var root in selectionRoots)
        {
            if(scrollPanel == null)
                scrollPanel = root.gameObject.GetComponentInChildren<UIScrollableHorizontalPanelBase>();
        }
    }

    IEnumerator ScrollToPosition(float sourceHeight, float destHeight)
    {
        const float totalTime = 0.3f;
        float currentTime = 0;
        // Lerps over 0.3 seconds, then sets destHeight itself, which the loop stops short of.
        while(currentTime < totalTime)
        {
            var currentScroll = Mathf.Lerp(sourceHeight, destHeight, currentTime/totalTime);
            scrollPanel.SetScroll(new Vector2(0, currentScroll));
            currentTime += Time.deltaTime;
            yield return null;
        }
        scrollPanel.SetScroll(new Vector2(0, destHeight));
    }
}
