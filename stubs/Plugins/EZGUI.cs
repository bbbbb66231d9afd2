// Stand-in of the EZ GUI plugin (Above and Beyond Software): the labels, panels, panel manager, scroll
// list and buttons that the scripts call. A SpriteText prints its text when it changes; panels show
// and hide by activating their GameObject; a scroll list holds, orders, selects and snaps its items
// (laid out one itemSpacing apart along its axis, the snapped one at the list's origin); buttons act
// when the host sends them "OnPress". Scrolls run on real time, as the plugin's do while paused.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface IUIObject
{
    GameObject gameObject { get; }
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
    string Text { get; set; }
}

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public float characterSize = 1f;

    public string Text
    {
        get { return text; }
        set
        {
            if (text == value) return;
            text = value;
            Engine.Print("text", Engine.PathOf(gameObject) + " = \"" + text + "\"");
        }
    }

    public Color Color { get { return color; } set { color = value; } }
    public void SetColor(Color c) { color = c; }
    public void SetCharacterSize(float size) { characterSize = size; }
}

public class UIManager : MonoBehaviour { }

public abstract class UIPanelBase : MonoBehaviour
{
    public int index;
    // The plugin's setting; off, a dismissed panel only moves out of view and stays active.
    public bool deactivateAllOnDismiss = true;

    public virtual void BringIn() { StartTransition(UIPanelManager.SHOW_MODE.BringInForward); }
    public virtual void Dismiss() { StartTransition(UIPanelManager.SHOW_MODE.DismissForward); }

    // Bringing in shows the panel, dismissing hides it (the transition is instant here).
    public virtual void StartTransition(UIPanelManager.SHOW_MODE mode)
    {
        bool show = mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack;
        if (show || deactivateAllOnDismiss) gameObject.SetActive(show);
    }
}

public class UIInteractivePanel : UIPanelBase { }

// Moves between the UIPanelBase components below it, in the order of their index.
public class UIPanelManager : MonoBehaviour
{
    public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }

    UIPanelBase current;

    List<UIPanelBase> Panels()
    {
        return GetComponentsInChildren<UIPanelBase>(true).OrderBy(p => p.index).ToList();
    }

    // Until a move, the current panel is the first one shown (or the first one).
    public UIPanelBase CurrentPanel
    {
        get
        {
            if (!current)
            {
                List<UIPanelBase> panels = Panels();
                current = panels.Find(p => p.gameObject.activeSelf) ?? (panels.Count > 0 ? panels[0] : null);
            }
            return current;
        }
    }

    public bool MoveForward() { return Move(1, SHOW_MODE.DismissForward, SHOW_MODE.BringInForward); }
    public bool MoveBack() { return Move(-1, SHOW_MODE.DismissBack, SHOW_MODE.BringInBack); }

    bool Move(int step, SHOW_MODE dismiss, SHOW_MODE bringIn)
    {
        List<UIPanelBase> panels = Panels();
        int next = panels.IndexOf(CurrentPanel) + step;
        if (current == null || next < 0 || next >= panels.Count) return false;
        current.StartTransition(dismiss);
        current = panels[next];
        current.StartTransition(bringIn);
        return true;
    }
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    public string text = "";
    public int Index { get; set; }
    public string Text { get { return text; } set { text = value; } }
}

// A list row that is a button: its Text is that of its label.
public class UIListItem : MonoBehaviour, IUIListObject
{
    public string text = "";
    public int Index { get; set; }

    public string Text
    {
        get { SpriteText label = GetComponentInChildren<SpriteText>(); return label ? label.Text : text; }
        set { SpriteText label = GetComponentInChildren<SpriteText>(); if (label) label.Text = value; else text = value; }
    }
}

// An entry of a list found by its GameObject (UIScrollList.GetItem(GameObject)).
public static class UIList
{
    public class ListItem
    {
        readonly UIScrollList list;
        readonly IUIListObject item;
        internal ListItem(UIScrollList list, IUIListObject item) { this.list = list; this.item = item; }

        // Within the list's visible window.
        public bool OnScreen { get { return list.OnScreen(item.Index); } }
    }
}

public class UIScrollList : MonoBehaviour
{
    public float itemSpacing = 1f;
    public Vector2 viewableArea;
    public GameObject[] sceneItems = new GameObject[0];

    List<IUIListObject> items = new List<IUIListObject>();
    IUIListObject selected, snapped;
    // The scroll, in items: the item at this place sits at the list's origin.
    float at, from, to, startTime, duration;

    void Start()
    {
        foreach (GameObject go in sceneItems) AddItem(go);
    }

    void Update() { Layout(); }

    void Layout()
    {
        float t = duration <= 0 ? 1f : Mathf.Clamp((Time.realtimeSinceStartup - startTime) / duration, 0f, 1f);
        at = from + (to - from) * t;
        foreach (IUIListObject item in items) item.gameObject.transform.localPosition = Vector3.right * ((item.Index - at) * itemSpacing);
    }

    internal bool OnScreen(int index)
    {
        return Mathf.Abs((index - at) * itemSpacing) <= viewableArea.x / 2f;
    }

    public int Count { get { return items.Count; } }
    public IUIListObject SelectedItem { get { return selected; } }
    public IUIListObject SnappedItem { get { return snapped; } }
    public float ScrollPosition { get { return items.Count > 1 ? at / (items.Count - 1) : 0f; } }
    public bool IsDragging { get { return false; } } // no drags reach the list here

    public void AddItem(GameObject itemGO)
    {
        IUIListObject item = itemGO.GetComponent(typeof(IUIListObject)) as IUIListObject;
        if (item == null) throw new System.ArgumentException(itemGO.name + " holds no list item");
        item.Index = items.Count;
        items.Add(item);
        itemGO.transform.parent = transform;
        itemGO.SetActive(true);
        Layout();
    }

    public IUIListObject GetItem(int index) { return index >= 0 && index < items.Count ? items[index] : null; }

    public UIList.ListItem GetItem(GameObject itemGO)
    {
        IUIListObject item = items.Find(i => i.gameObject == itemGO);
        return item == null ? null : new UIList.ListItem(this, item);
    }

    // Empties the list; its items are destroyed, or else taken out of it and hidden.
    public void ClearList(bool destroy)
    {
        foreach (IUIListObject item in items)
        {
            if (destroy) Destroy(item.gameObject);
            else { item.gameObject.transform.parent = null; item.gameObject.SetActive(false); }
        }
        items.Clear();
        selected = snapped = null;
        at = from = to = duration = 0;
    }

    public void SetSelectedItem(int index) { selected = GetItem(index); }

    // The item becomes the snapped one at once; the list moves to it over scrollTime seconds.
    public void ScrollToItem(int index, float scrollTime)
    {
        if (index < 0 || index >= items.Count) return;
        snapped = items[index];
        from = at;
        to = index;
        startTime = Time.realtimeSinceStartup;
        duration = scrollTime;
        Layout();
    }

    public void ScrollToItem(IUIListObject item, float scrollTime) { ScrollToItem(items.IndexOf(item), scrollTime); }
}

// A 3D button: a press calls methodToInvoke on scriptWithMethodToInvoke.
public class UIButton3D : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    void OnPress()
    {
        if (scriptWithMethodToInvoke && methodToInvoke != "") Engine.Send(scriptWithMethodToInvoke, methodToInvoke);
    }
}

// A button that loads its scene when pressed.
public class UIBtnLoadScene : MonoBehaviour
{
    public string scene;

    void OnPress() { Application.LoadLevel(scene); }
}
