/*
 * Recycles a small pool of item GameObjects inside an NGUI scroll view, so a long list scrolls
 * while only about a view's worth of objects exists. Initialize sizes the pool from the panel's
 * view size plus two spare lines along the scroll axis, and clones the first child to fill it.
 * Update watches the panel position. UpdatePosition maps each visible data cell onto a pool cell
 * by modulo, moves that cell, and asks OnItemUpdate whether the data exists. Initialize must run
 * after Awake, and until it has run, scrolling changes nothing.
 */
using UnityEngine;

/// <summary>
///  UI滚动视图控制器.
/// </summary>
public class UIScrollController : MonoBehaviourEx
{
    /// <summary>
    ///  滚动方向.
    /// </summary>
    public enum EArrangement
    {
        Horizontal = 0,  ///< 水平滚动
        Vertical   = 1,  ///< 垂直滚动
    }

    /// <summary>
    ///  Item 宽度.
    /// </summary>
    public float    ItemWidth  = 200.0f;

    /// <summary>
    ///  Item 高度.
    /// </summary>
    public float    ItemHeight = 200.0f;

    /// <summary>
    ///  根Item.
    /// </summary>
    public GameObject  RootItem
    {
        get
        {
            return this.items != null ? this.items[this.rootLineIndex % this.items.GetLength(0), this.rootItemIndex % this.items.GetLength(1)] : null;
        }
    }

    /// <summary>
    ///  根Item索引.
    /// </summary>
    public int RootIndex
    {
        get
        {
            // Row-major with the pool's column count, the same value passed to OnRootChange; -1
            // before Initialize.
            return this.items != null ? (this.rootLineIndex * this.items.GetLength(1) + this.rootItemIndex) : -1;
        }
    }

    /// <summary>
    ///  根Item行索引.
    /// </summary>
    public int RootLineIndex
    {
        get
        {
            return this.rootLineIndex;
        }
    }

    /// <summary>
    ///  根Item列索引.
    /// </summary>
    public int   RootItemIndex
    {
        get
        {
            return this.rootItemIndex;
        }
    }

    /// <summary>
    ///  初始化结束, 参数是Item数组.
    /// </summary>
    public DragItemControllerInitEnd       OnInitializeEnd;

    /// <summary>
    ///  当Item更新时, 第四个参数为更新后的位置.
    /// </summary>
    public DragItemUpdateProc              OnItemUpdate;

    /// <summary>
    ///  当根节点改变时, 第二个参数表是行, 第三个表示列.
    /// </summary>
    public DragRootChangeProc              OnRootChange;

    private UIPanel             panel;
    private UIScrollView        scrollView;
    /// <summary>
    /// Clip offset captured in Initialize; UpdateTo offsets from it.
    /// </summary>
    private Vector2             defaultOffset;
    private GameObject          item;
    /// <summary>
    /// Panel position at the last layout; Update relayouts only when the panel has moved away from
    /// it.
    /// </summary>
    private Vector3             lastPosition    = Vector3.zero;
    /// <summary>
    /// Panel position at Initialize, the zero point from which scrolled lines and items are
    /// counted.
    /// </summary>
    private Vector3             defaultPosition = Vector3.zero;
    /// <summary>
    /// Local position of data cell (0,0); every other cell is placed at a multiple of ItemWidth and
    /// ItemHeight from it.
    /// </summary>
    private Vector3             itemDefaultPosition = Vector3.zero;
    private int                 rootLineIndex   = 0;
    private int                 rootItemIndex   = 0;
    /// <summary>
    /// Pool indexed [row, column]; it stays null until Initialize, which keeps Update and
    /// UpdatePosition idle.
    /// </summary>
    private GameObject[,]       items           = null;

    void Awake()
    {
        this.panel      = NGUITools.FindInParents<UIPanel>(this.gameObject);
        this.scrollView = NGUITools.FindInParents<UIScrollView>(this.gameObject);
        // The first child is the template; it becomes pool cell [0,0] and the other cells are its
        // clones.
        this.item       = this.transform.GetChild(0) != null ? this.transform.GetChild(0).gameObject : null;
    }

    public void Initialize()
    {
        // Needs the panel, scroll view and template found in Awake; without any of them, items
        // stays null and nothing scrolls.
        if (this.panel == null)
        {
            return;
        }

        if (this.scrollView == null)
        {
            return;
        }

        if (this.item == null)
        {
            return;
        }

        this.defaultOffset          = this.panel.clipOffset;
        this.defaultPosition = this.panel.transform.localPosition;
        this.lastPosition    = this.panel.transform.localPosition;
        Vector2 viewSize = this.panel.GetViewSize();

        // Counts the items that fit the view, with the item size floored at 1 so there is no
        // division by zero; e.g. a 600x400 view with 200x200 items gives 3 by 2.
        int numberXItems = Mathf.FloorToInt(viewSize.x / Mathf.Max(Mathf.Abs(this.ItemWidth), 1.0f));
        int numberYItems = Mathf.FloorToInt(viewSize.y / Mathf.Max(Mathf.Abs(this.ItemHeight), 1.0f));
        switch (this.scrollView.movement)
        {
            case UIScrollView.Movement.Horizontal:
                {
                    // Two spare columns, so partly visible items at both edges can be filled while
                    // scrolling.
                    numberXItems += 2;
                    // Centres the fixed rows on zero; with 200-high items, 2 rows start at
                    // (2*0.5-0.5)*200 = 100 and 3 rows start at floor(1.5)*200 = 200.
                    if (numberYItems % 2 == 0)
                    {
                        this.itemDefaultPosition = new Vector3(this.item.transform.localPosition.x, (numberYItems * 0.5f - 0.5f) * this.ItemHeight, this.item.transform.localPosition.z);
                    }
                    else
                    {
                        this.itemDefaultPosition = new Vector3(this.item.transform.localPosition.x, Mathf.FloorToInt(numberYItems * 0.5f) * this.ItemHeight, this.item.transform.localPosition.z);
                    }
                }
                break;
            case UIScrollView.Movement.Vertical:
                {
                    numberYItems += 2;
                    // Same centring for the fixed columns, going left of zero: 2 columns start at
                    // -100 and 3 at -200 with 200-wide items.
                    if (numberXItems % 2 == 0)
                    {
                        this.itemDefaultPosition = new Vector3((numberXItems * 0.5f - 0.5f) * -this.ItemWidth, this.item.transform.localPosition.y, this.item.transform.localPosition.z);
                    }
                    else
                    {
                        this.itemDefaultPosition = new Vector3(Mathf.FloorToInt(numberXItems * 0.5f) * -this.ItemWidth, this.item.transform.localPosition.y, this.item.transform.localPosition.z);
                    }
                }
                break;
            default:
                {
                    // Free movement gets spare lines on both axes and keeps the template's own
                    // position.
                    numberXItems += 2;

                    numberYItems += 2;

                    this.itemDefaultPosition = this.item.transform.localPosition;
                }
                break;
        }

        this.items = new GameObject[numberYItems, numberXItems];
        int itemIdx = 0;
        string itemName = this.item.name;
        for (int iY = 0; iY < numberYItems; ++iY)
        {
            for (int iX = 0; iX < numberXItems; ++iX)
            {
                GameObject go;
                // Reusing the template as cell [0,0] keeps the pool at exactly rows times columns
                // objects.
                if (iY == 0 && iX == 0) { go = this.item; }
                else { go = UnityEngine.GameObject.Instantiate(this.item) as GameObject; }

                // Each cell takes the template name plus a running number in row-major order.
                go.name = itemName + (itemIdx++).ToString();
                go.transform.parent = this.item.transform.parent;
                go.transform.localScale = this.item.transform.localScale;

                this.items[iY, iX] = go;
            }
        }


        // Listeners receive the filled pool before the first layout, so they can set up cells
        // before OnItemUpdate is called.
        if (this.OnInitializeEnd != null) { this.OnInitializeEnd(this.items); }

        this.UpdatePosition(true);
    }

    void Update()
    {
        if (this.panel == null)
        {
            return;
        }
        if (this.items == null)
        {
            return;
        }

        // Lays out again only when the panel has moved since UpdatePosition last stored
        // lastPosition.
        if (this.panel.transform.localPosition == this.lastPosition)
        {
            return;
        }

        this.UpdatePosition();
    }

    /// <summary>
    ///  更新滚动状态
    /// </summary>
    public void Refresh()
    {
        // A forced layout calls OnItemUpdate for every visited cell, even cells already in place.
        this.UpdatePosition(true);
    }

    /// <summary>
    ///  数据索引, 负数向左和向上.
    /// </summary>
    public Vector3 dataIndex
    {
        get
        {
            Vector3 current = this.panel.transform.localPosition - this.defaultPosition;
            // x counts the items scrolled, shifted by half an item, and y counts the lines
            // scrolled; both can be fractional.
            return new Vector3((current.x - 0.5f * this.ItemWidth) / -this.ItemWidth, current.y / this.ItemHeight, 0);
        }
    }

    /// <summary>
    ///  重置滚动区域, 直接到因为设定的位置.
    /// </summary>
    public void UpdateTo(int line = 0, int item = 0)
    {
        if (this.scrollView != null)
        {
            // The panel position and the clip offset move by opposite amounts so that line and
            // item land at the view origin; e.g. item 3 with 200-wide items shifts the panel by
            // -600 in x.
            this.scrollView.SetDragAmount(0.0f, 0.0f, false);
        }
        this.panel.clipOffset           = this.defaultOffset + new Vector2(this.ItemWidth * item, -this.ItemHeight * line);
        this.panel.transform.localPosition             = this.defaultPosition + new Vector3(-this.ItemWidth * item, this.ItemHeight * line);

        this.UpdatePosition(true);
    }

    private void UpdatePosition(bool init = false)
    {
        if (this.panel == null || this.items == null)
        {
            return;
        }

        Vector3 curPosition = this.panel.transform.localPosition;
        this.lastPosition = curPosition;

        // Scrolled items and lines, rounded to nearest and clamped at 0; e.g. a panel 350 left of
        // its start with 200-wide items gives floor((350+100)/200) = 2.
        int numberXItems = Mathf.Max(Mathf.FloorToInt((this.defaultPosition.x - curPosition.x + this.ItemWidth * 0.50f) / this.ItemWidth), 0);
        int numberYItems = Mathf.Max(Mathf.FloorToInt((curPosition.y - this.defaultPosition.y + this.ItemHeight * 0.50f) / this.ItemHeight), 0);

        int numberXOffset = 0;
        int numberYOffset = 0;

        // 初始化时, 直接检查左上侧是否需要额外显示Item.
        if (init)
        {
            // A full layout also includes one line or item before the root once the view has
            // scrolled past the start.
            numberXOffset = numberXItems > 0 ? -1 : 0;
            numberYOffset = numberYItems > 0 ? -1 : 0;
        }

        // 如果根节点没有变化, 直接返回，目的是减少OnItemUpdate的无效调用.
        if (!init && this.rootLineIndex == (numberYItems + numberYOffset) && this.rootItemIndex == (numberXItems + numberXOffset))
        {
            return;
        }

        // The root stores the counts without the init offset.
        this.rootLineIndex  = numberYItems;
        this.rootItemIndex  = numberXItems;
        int height          = this.items.GetLength(0);
        int width           = this.items.GetLength(1);

        // While scrolling, the loop starts one line or column before the root on each scrollable
        // axis, so the cell just scrolled past is checked too.
        int minLineOffset   = init == false && this.scrollView.movement != UIScrollView.Movement.Horizontal ? -1 : 0;
        int minItemOffset   = init == false && this.scrollView.movement != UIScrollView.Movement.Vertical ? -1 : 0;
        bool bFirst     = true;
        // Visits up to height lines by width items, fewer where the start is clamped at 0; the
        // modulo below lets the pool cells wrap around.
        for (int lineIndex = Mathf.Max(this.rootLineIndex + numberYOffset + minLineOffset, 0); lineIndex < this.rootLineIndex + numberYOffset + height + minLineOffset; ++lineIndex)
        {
            for (int itemIndex = Mathf.Max(this.rootItemIndex + numberXOffset + minItemOffset, 0); itemIndex < this.rootItemIndex + numberXOffset + width + minItemOffset; ++itemIndex)
            {
                // This is a row-major data index with the pool's column count as the stride, or
                // column-major with the row count as the stride when scrolling horizontally.
                int dataIndex = this.scrollView.movement == UIScrollView.Movement.Horizontal ? itemIndex * height + lineIndex : lineIndex * width + itemIndex;
                int remapLine = lineIndex % height;
                int remapItem = itemIndex % width;
                Vector3 newPosition = this.itemDefaultPosition + new Vector3(this.ItemWidth * itemIndex, -(this.ItemHeight * lineIndex), 0);
                // Cells already at their target are skipped while scrolling, so OnItemUpdate fires
                // only for cells that move.
                if (init == false && this.items[remapLine, remapItem].transform.localPosition == newPosition)
                {
                    continue;
                }

                // bFirst stays true only while every handler call returns true; after the first
                // false, or with no handler, the later cells skip the forward call and take the
                // else branch.
                bFirst = bFirst && this.OnItemUpdate != null && this.OnItemUpdate(dataIndex, remapLine, remapItem, newPosition);

                if (bFirst)
                {
                    this.items[remapLine, remapItem].SetActive(true);
                }
                else
                {
                    int preLineIndex = this.scrollView.movement != UIScrollView.Movement.Horizontal ? lineIndex - height : lineIndex;
                    int preItemIndex = this.scrollView.movement != UIScrollView.Movement.Vertical ? itemIndex - width : itemIndex;
                    int preDataIndex = this.scrollView.movement == UIScrollView.Movement.Horizontal ? preItemIndex * height + preLineIndex : preLineIndex * width + preItemIndex;
                    // Adding the length before the second modulo keeps negative indices in range:
                    // line -2 in 4 rows gives ((-2 % 4) + 4) % 4 = 2.
                    int preRemapLine = ((preLineIndex % height) + height) % height;
                    int preRemapItem = ((preItemIndex % width) + width) % width;
                    newPosition = this.itemDefaultPosition + new Vector3(this.ItemWidth * preItemIndex, -(this.ItemHeight * preLineIndex), 0);
                    // The cell is shown only if the handler accepts the earlier index; with no
                    // handler, it is hidden.
                    this.items[remapLine, remapItem].SetActive(this.OnItemUpdate != null && this.OnItemUpdate(preDataIndex, preRemapLine, preRemapItem, newPosition));
                }

                // Uses the forward position or the fallback, depending on which branch ran.
                this.items[remapLine, remapItem].transform.localPosition = newPosition;
            }
        }

        // The root index is row-major with the pool width, matching RootIndex.
        if (this.OnRootChange != null) { this.OnRootChange(this.rootLineIndex * width + this.rootItemIndex, this.rootLineIndex, this.rootItemIndex); }
    }
}
