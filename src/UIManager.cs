/*
 * Keeps one instance per page name and creates each one lazily from a prefab under
 * Resources/Prefab/UI/Page. Each page sits inside a PageWrap parented to the front, middle or
 * under panel according to the page's layer. Sorting orders sit in bands: under pages from 20,
 * middle from 40, and front pages restacked from 61 on each open. SwitchPage opens a page and
 * tracks the latest non-popup page and the latest main UI page, closing whichever one it replaces,
 * while BuildPage prepares a page without opening it. A FIFO queue holds page-opening actions for
 * callers to run later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIManager : SingletonUnity<UIManager>
{
    public GameObject pageWrap;
    public Transform Panel_front_Trans;
    public Transform Panel_middle_Trans;
    public Transform Panel_under_Trans;
    public Transform Panel_mask_Trans;
    string PrefabPath = "Prefab/UI/Page/";
    /// <summary>
    /// Entries are added once in GetPage and never removed here, so reopening a name reuses the
    /// same instance and its state.
    /// </summary>
    Dictionary<string, BasePage> PageDic = new Dictionary<string, BasePage>();
    float time = 0;
    /// <summary>
    /// DequeuePage throws InvalidOperationException when the queue is empty.
    /// </summary>
    public Queue<System.Action> pageQueue = new Queue<System.Action>();
    public void EnqueuePage(System.Action page)
    {
        pageQueue.Enqueue(page);
    }
    public System.Action DequeuePage()
    {
        return pageQueue.Dequeue();
    }
    private BasePage curPage; //底板UI。目前只存放切换到的最新底板UI
    [HideInInspector]
    public BasePage curMainpage;


    public bool IsHaveMainPageActive = false;
    /// <summary>
    /// ResetPopupPageOrder sets this to the order of the last front-panel child.
    /// </summary>
    public int TopFrontPageOrder = 0;//当前界面最顶层的Page的order
    public int FrontPageActionNum = 0;//当前界面最顶层的Page的耐久值
    void Awake()
    {
       
    }

    void Start()
    {

    }

    /// <summary>
    /// Only direct children of the front panel are checked, each by its own activeSelf.
    /// </summary>
    public bool IsHavePopupPageActive()
    {
        foreach (Transform trans in Panel_front_Trans)
        {
            if (trans.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsHavePageActive()
    {
        foreach (KeyValuePair<string, BasePage> kv in PageDic)
        {
            if (kv.Value.root.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    public void ShowMask()
    {
        if (Panel_mask_Trans != null)
        {
            Panel_mask_Trans.gameObject.SetActive(true);
        }
    }


    public void CloseMask()
    {
        if (Panel_mask_Trans != null)
        {
            Panel_mask_Trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 切换到目标界面
    /// </summary>
    /// <param name="pageName">目标界面的名字</param>
    /// <param name="args">传递给界面刷新数据的参数</param>
    /// <returns></returns>
    public BasePage SwitchPage(string pageName, params object[] args)//切换到一个新界面时调用
    {
      
        // PopPage creates or reuses the page, moves it to the last sibling and assigns its sorting
        // order before Open runs.
        BasePage page = PopPage(pageName, args);
        page.Open(args);
        //如果界面是MainUI
        if (page.IsMainUI)
        {
            IsHaveMainPageActive = true;
        }
        // Example: with curPage A, opening non-popup B closes A and makes B current, and opening
        // popup P afterwards leaves B current. Reopening A itself does not close it.
        if (!page.IsPopup)
        {
            //当前激活界面还存在（旁边的两个界面） 并且最新界面不是弹出式界面 并且最新界面不是之前打开的界面
            if (curPage != null && !curPage.IsPopup && curPage != page)
            {
                curPage.Close();
            }
            curPage = page;
        }

        //如果界面是MainUI
        if (page.IsMainUI)
        {
            //当前激活界面还存在（旁边的两个界面） 并且最新界面不是之前打开的MainUI界面
            if (null != curMainpage && page != curMainpage)
            {
                curMainpage.Close();
            }
            curMainpage = page;
        }
        return page;
    }

    public void CloseMainPage()
    {
        if (curMainpage != null)
        {
            curMainpage.Close();
        }
        IsHaveMainPageActive = false;
    }

    /// <summary>
    /// Places and orders the page the same way SwitchPage does, but leaves it hidden and unopened,
    /// without touching curPage or curMainpage.
    /// </summary>
    public BasePage BuildPage(string pageName, params object[] args)
    {
        BasePage page = PopPage(pageName, args);
        page.root.gameObject.SetActive(false);
        return page;
    }
    private BasePage PopPage(string pageName, params object[] args)
    {
        BasePage page = GetPage(pageName);
        page.PageName = pageName;
        page.root.transform.SetAsLastSibling();
        // Page_employ gets a fixed order of 60 and skips the front-panel restack.
        if (pageName == "Page_employ")
        {
            page.root.SetOrder(60);// UI界面设为顶层界面
        }
        else
        {
            if (page.PageLayer == EPageLayer.front)
            {
                //重新排序每一个弹出界面的
                ResetPopupPageOrder();
            }
            else if (page.PageLayer == EPageLayer.middle)
            {
                // Order follows sibling position after SetAsLastSibling: a root at index 2 gets 43
                // in the middle band, or 23 in the under band.
                page.root.SetOrder(41 + page.root.transform.GetSiblingIndex());
            }
            else if (page.PageLayer == EPageLayer.under)
            {
                page.root.SetOrder(21 + page.root.transform.GetSiblingIndex());
            }
        }

        return page;
    }

    //刷新出来是为了大家获取界面看是否存在...
    public BasePage GetPage_name(string pageName)
    {
        if (PageDic.ContainsKey(pageName))
        {
            return PageDic[pageName];
        }
        return null;
    }
    public bool GetPageIsActive(string pageName)
    {
        if(PageDic.ContainsKey(pageName))
        {
            GameObject pageObj = PageDic[pageName].root.gameObject;
            if(pageObj != null)
            {
                return pageObj.activeSelf;
            }
        }
        return false;
    }
    public void CloseAllPopPage()
    {

        foreach(Transform trans in Panel_front_Trans)
        {
            if (trans.gameObject.activeSelf)
            {
                trans.GetComponentInChildren<BasePage>().Close();
            }
        }
    }
    void ResetPopupPageOrder()
    {
        for (int i = 0; i < Panel_front_Trans.childCount; i++)
        {
            // Every front-panel child must hold a BasePage, or this throws. Children at indexes 0,
            // 1 and 2 get orders 61, 64 and 67.
            BasePage page = Panel_front_Trans.GetChild(i).GetComponentInChildren<BasePage>();
            TopFrontPageOrder = 61 + i * 3;
            page.root.SetOrder(TopFrontPageOrder);
            page.RefreshOrder();
        }
    }
    public bool PageIsTop(BasePage page)
    {
        int maxOrder = 0;
        BasePage maxPage = null;
        for (int i = 0; i < Panel_front_Trans.childCount; i++)
        {
            BasePage childPage = Panel_front_Trans.GetChild(i).GetComponentInChildren<BasePage>();
            int order = childPage.root.GetOrder();
            // The strict comparison means ties go to the earlier child, and orders of 0 or below
            // never count.
            if(order > maxOrder)
            {
                maxOrder = order;
                maxPage = childPage;
            }
        }
        if(page == maxPage)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 加载界面
    /// </summary>
    /// <param name="pageName">界面名</param>
    BasePage GetPage(string pageName)
    {
        if (PageDic.ContainsKey(pageName))
            return PageDic[pageName];
        PageWrap pw = (GameObject.Instantiate(pageWrap)).GetComponent<PageWrap>();
        GameObject PagePrefab = Resources.Load<GameObject>(PrefabPath + pageName);
        // Resources.Load returns null for an unknown name, and Instantiate then throws
        // ArgumentException before anything is cached.
        BasePage page = (GameObject.Instantiate(PagePrefab, pw.transform)).GetComponent<BasePage>();
        page.name = pageName;
        pw.SetTarget(page);
        // Sets the starting band order for each layer. A layer matching none of these leaves the
        // wrapper unparented at the scene root.
        if(page.PageLayer == EPageLayer.front)
        {
            pw.transform.SetParent(Panel_front_Trans);
            pw.SetOrder(60);
        }
           
        else if(page.PageLayer == EPageLayer.middle)
        {
            pw.transform.SetParent(Panel_middle_Trans);
            pw.SetOrder(40);
        }
           
        else if(page.PageLayer == EPageLayer.under)
        {
            pw.transform.SetParent(Panel_under_Trans);
            pw.SetOrder(20);
        }
           
        pw.transform.localPosition = Vector3.zero;
        pw.transform.localScale = Vector3.one;
        // Zero offsets put the RectTransform's edges on its anchors.
        RectTransform rt = pw.GetComponent<RectTransform>();
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
        
        PageDic.Add(pageName, page);
        // New pages start hidden until they are opened or activated by the caller.
        page.root.gameObject.SetActive(false);

        return page;
    }




}
