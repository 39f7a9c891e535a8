/*
 * Base for option pages arranged as a tree. Init links each page to its parent and handler,
 * initializes child pages recursively, and deactivates the page's object. Show activates the page
 * and starts a bring-forward panel transition. Hide switches the object and its placement
 * containers on or off and starts a dismiss transition only when hiding. Back hides the page,
 * shows the parent, and returns it, which is null at the root.
 */
using UnityEngine;

public class EZOptionsPage : MonoBehaviour
{
    protected UIPanel _panel;
    protected EZOptionsPage _parent;

    public EZOptionsPage[] Pages;
    public GameObject[] PlacementContainers;

    protected Options OptionsInstance;
    protected EZOptions OptionsHandler;
    
    public virtual void Init(EZOptionsPage parent, EZOptions optionsHandler)
    {
        OptionsInstance = LevelSpawnController.OptionsInstance;
        OptionsHandler = optionsHandler;
        _parent = parent;
        _panel = gameObject.GetComponent<UIPanel>();
        // Children are initialized before this page deactivates itself, so every page in the tree
        // ends up inactive after Init.
        for(int i = 0; i < Pages.Length; ++i)
            Pages[i].Init(this, optionsHandler);
        gameObject.SetActiveRecursively(false);
    }
    
    public EZOptionsPage Parent
    {
        get
        {
            return _parent;
        }
    }
    
    public virtual EZOptionsPage Back()
    {
        Hide(true);
        if(_parent != null)
            _parent.Show();
        return _parent;
    }
    public virtual void Show()
    {
        gameObject.SetActiveRecursively(true);
        _panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    public virtual void Hide(bool val)
    {
        gameObject.SetActiveRecursively(!val);
        for (int i = 0; i < PlacementContainers.Length; ++i)
            PlacementContainers[i].active = !val;
        if (val == true)
            _panel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
    }
}
