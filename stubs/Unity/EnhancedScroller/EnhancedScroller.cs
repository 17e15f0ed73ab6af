// Stand-in for the EnhancedScroller asset (EnhancedUI.EnhancedScroller, v2-style API): a vertical list whose rows
// come from a delegate. Plainer than the asset: every data item gets a cell (no virtualization), laid out top to
// bottom in a "Container" that becomes the ScrollRect's content. Cells are recycled by cellIdentifier: a reload
// puts the active cells back in the recycle pool (inactive) and asks the delegate for each row again.
// Setting a new Delegate reloads on the next Update (as the asset does); changing Loop lays the list out again from
// the delegate, keeping the scroll position (looping itself, i.e. repeating the rows, is not modelled).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        /// <summary>Cells are recycled only for a prefab with the same identifier.</summary>
        public string cellIdentifier;
        [System.NonSerialized] public int cellIndex;
        [System.NonSerialized] public int dataIndex;

        /// <summary>Called by RefreshActiveCellViews; a cell view overrides it to update from its data.</summary>
        public virtual void RefreshCellView() { }

        /// <summary>A cell view overrides it to put its data back on the row.</summary>
        public virtual void ResetData() { }
    }

    public class EnhancedScroller : MonoBehaviour
    {
        IEnhancedScrollerDelegate scrollerDelegate;
        bool reloadData;
        bool loop;
        RectTransform container;
        readonly List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate
        {
            get => scrollerDelegate;
            set { scrollerDelegate = value; reloadData = true; }
        }

        public bool Loop
        {
            get => loop;
            set
            {
                if (loop == value) return;
                loop = value;
                Layout();
            }
        }

        public ScrollRect ScrollRect => GetComponent<ScrollRect>();

        /// <summary>The rect the cells are placed in (created under the scroller, and given to its ScrollRect).</summary>
        public RectTransform Container
        {
            get
            {
                if (container == null)
                {
                    container = new GameObject("Container").transform as RectTransform;
                    var scrollRect = ScrollRect;
                    container.SetParent(scrollRect != null && scrollRect.viewport != null ? scrollRect.viewport : transform);
                    container.anchorMin = new Vector2(0f, 1f);
                    container.anchorMax = new Vector2(1f, 1f);
                    container.pivot = new Vector2(0.5f, 1f);
                    container.anchoredPosition = Vector2.zero;
                    if (scrollRect != null) scrollRect.content = container;
                }
                return container;
            }
        }

        void Update()
        {
            if (reloadData) ReloadData();
        }

        /// <summary>Rebuilds all cells from the delegate and scrolls to scrollPositionFactor (0 = top, 1 = bottom).</summary>
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            Layout();
            var scrollRect = ScrollRect;
            if (scrollRect != null) scrollRect.verticalNormalizedPosition = 1f - scrollPositionFactor;
        }

        /// <summary>Calls RefreshCellView on every active cell.</summary>
        public void RefreshActiveCellViews()
        {
            foreach (var cell in activeCells.ToArray())
                cell.RefreshCellView();
        }

        /// <summary>A recycled cell made from the same prefab, or a new instance of the prefab, in the container.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = recycledCells.Find(c => c != null && c.cellIdentifier == cellPrefab.cellIdentifier);
            if (cell != null) recycledCells.Remove(cell);
            else
            {
                cell = Instantiate(cellPrefab.gameObject).GetComponent<EnhancedScrollerCellView>();
                cell.transform.SetParent(Container);
            }
            return cell;
        }

        /// <summary>Destroys every cell, active and recycled.</summary>
        public void ClearAll()
        {
            foreach (var cell in activeCells) if (cell != null) Destroy(cell.gameObject);
            foreach (var cell in recycledCells) if (cell != null) Destroy(cell.gameObject);
            activeCells.Clear();
            recycledCells.Clear();
        }

        // Recycles the active cells, then takes one cell per data item from the delegate, top to bottom.
        void Layout()
        {
            reloadData = false;
            foreach (var cell in activeCells)
            {
                if (cell == null) continue;
                cell.gameObject.SetActive(false);
                recycledCells.Add(cell);
            }
            activeCells.Clear();
            if (scrollerDelegate == null) return;

            var parent = Container;
            int count = scrollerDelegate.GetNumberOfCells(this);
            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                float size = scrollerDelegate.GetCellViewSize(this, i);
                var cell = scrollerDelegate.GetCellView(this, i, i);
                cell.dataIndex = i;
                cell.cellIndex = i;
                var rt = cell.GetComponent<RectTransform>();
                rt.SetParent(parent);
                rt.SetSiblingIndex(i);
                rt.anchorMin = new Vector2(0f, 1f);
                rt.anchorMax = new Vector2(1f, 1f);
                rt.pivot = new Vector2(0.5f, 1f);
                rt.anchoredPosition = new Vector2(0f, -offset);
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
                cell.gameObject.SetActive(true);
                activeCells.Add(cell);
                offset += size;
            }
            parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, offset);
        }
    }
}
