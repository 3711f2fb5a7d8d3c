/*
 * Keeps a pool of cells that only grows. Assigning CellData clones enough prefab instances under
 * content to cover the new list. Both setters then refresh the pool, filling and showing the first
 * cells and hiding the rest. SetCellDataNotCreate creates nothing, so items beyond the pool are
 * not shown. Start records content's position so the list can later be scrolled back to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 列表控制器：one cell a data item, cloned from cellPrefab (which carries the BaseCell) under
    /// content, in data order.
    /// </summary>
    public class BaseController<T> : MonoBehaviour
    {
        public GameObject cellPrefab;
        public RectTransform content;

        private List<T> cellData;
        /// <summary>
        /// Cells are never destroyed; shrinking the data only deactivates the extra ones.
        /// </summary>
        private List<BaseCell<T>> cells = new List<BaseCell<T>>();
        private Vector2 contentStartPosition;

        protected virtual void Start()
        {
            contentStartPosition = content.anchoredPosition;
        }

        /// <summary>
        /// 设置数据并创建缺少的条目
        /// </summary>
        public List<T> CellData
        {
            get { return cellData; }
            set
            {
                cellData = value;
                // With 3 cells and 5 items, 2 cells are created; with 5 cells and 3 items, none
                // are.
                while (cells.Count < cellData.Count)
                {
                    GameObject cell = Instantiate(cellPrefab, content);
                    cell.SetActive(true);
                    cells.Add(cell.GetComponent<BaseCell<T>>());
                }
                UpdateCells();
            }
        }

        /// <summary>
        /// 只刷新已有条目，不创建
        /// </summary>
        public void SetCellDataNotCreate(List<T> data)
        {
            cellData = data;
            UpdateCells();
        }

        /// <summary>
        /// 列表回到顶部
        /// </summary>
        public void ReductionContentRectTransform()
        {
            content.anchoredPosition = contentStartPosition;
        }

        private void UpdateCells()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].gameObject.SetActive(i < cellData.Count);
                if (i < cellData.Count)
                {
                    cells[i].UpdateContent(cellData[i]);
                }
            }
        }
    }
}
