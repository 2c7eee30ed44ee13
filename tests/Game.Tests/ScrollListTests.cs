/*
 * Tests CocoScrollControl and CocoScrollDragButton on a list built in code. BuildList makes a
 * 100x200 view scaled to 0.01, a one-column grid, and six Cell buttons that record clicks, their
 * parent when a drag-out starts, and the end of the move back. Drags run from a cell to marker
 * objects placed in world units. A move along the list scrolls it, while a move across lifts the
 * cell under the list's drag root and later returns it to its slot. GetMoveType is tested on its
 * own, and the last test shows that no tap or drag gets through while touch is off.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class ScrollListTests
    {
        class Cell : CocoScrollDragButton
        {
            public int clicks;
            /// <summary>
            /// Stays null unless a drag-out starts, so null after a drag means the list scrolled
            /// instead.
            /// </summary>
            public Transform parentAtDragOut;
            public bool movedBack;

            protected override void OnClick() { clicks++; }
            /// <summary>
            /// Captures the parent at the moment the drag-out starts, before the cell returns to
            /// the grid.
            /// </summary>
            protected override void OnStartDarg() { parentAtDragOut = transform.parent; }
            protected override void OnMoveBackFinish() { movedBack = true; }
        }

        static RectTransform Rect(string name, Transform parent, Vector2 size)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rt = go.GetComponent<RectTransform>();
            // Passing false keeps local values, so the size is in the parent's units.
            rt.SetParent(parent, false);
            rt.sizeDelta = size;
            return rt;
        }

        /// <summary>A vertical list of six 100x100 cells in a 100x200 view, scaled so a cell is one world unit.</summary>
        static CocoScrollControl BuildList(out Cell[] cells)
        {
            RectTransform view = Rect("List", null, new Vector2(100f, 200f));
            // At 0.01 scale, one 100-unit cell is one world unit, so a marker offset of 1 equals
            // one cell.
            view.localScale = Vector3.one * 0.01f;
            CocoScrollControl list = view.gameObject.AddComponent<CocoScrollControl>();
            GridLayoutGroup grid = Rect("Grid", view, new Vector2(100f, 0f)).gameObject.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(100f, 100f);
            grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = 1;
            cells = new Cell[6];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = Rect("cell" + i, grid.transform, new Vector2(100f, 100f)).gameObject.AddComponent<Cell>();
            list.InitSize();
            // One frame lets the grid lay out the cells before any drag.
            EngineLoop.Frame();
            return list;
        }

        /// <summary>
        /// Drag targets are found by name, so each marker is an empty object named for the script.
        /// </summary>
        static GameObject Marker(string name, Vector3 position)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            return go;
        }

        [Fact]
        public void ListScrollsWhenDraggedAlongAndLetsACellOutAcross()
        {
            TestBoot.Boot("Spa");
            Cell[] cells;
            CocoScrollControl list = BuildList(out cells);
            RectTransform content = list.ScrollRect.content;
            float startY = content.anchoredPosition.y;

            Marker("Up", cells[1].transform.position + new Vector3(0f, 1f, 0f));
            Player.Program.Drag("cell1", "Up", new Vector2(0.5f, 0.5f));
            // Dragging one cell height up moves the content by more than half a cell and neither
            // lifts nor clicks the cell.
            Assert.True(content.anchoredPosition.y > startY + 50f);
            Assert.Null(cells[1].parentAtDragOut);
            Assert.Equal(0, cells[1].clicks);

            // An offset of 1.5 units is 150 UI units sideways, more than a cell's width.
            Marker("Aside", cells[2].transform.position + new Vector3(1.5f, 0f, 0f));
            float scrolledY = content.anchoredPosition.y;
            Player.Program.Drag("cell2", "Aside", new Vector2(0.5f, 0.5f));
            Assert.Same(list.DragRootObj.transform, cells[2].parentAtDragOut);
            // While the cell is out, the list does not scroll.
            Assert.Equal(scrolledY, content.anchoredPosition.y);
            Assert.Same(list.GridGroup.transform, cells[2].transform.parent);
            // On release the cell is back in the grid at index 2, its slot before the drag.
            Assert.Equal(2, cells[2].transform.GetSiblingIndex());
            // Gives the move back 0.3 seconds to finish.
            EngineLoop.RunSeconds(0.3f);
            Assert.True(cells[2].movedBack);

            Player.Program.Tap("cell3");
            Assert.Equal(1, cells[3].clicks);
        }

        [Fact]
        public void FirstMoveDirectionDecidesBetweenScrollAndDragOut()
        {
            // From (100,100), a move of +10 and -4 is horizontal, -3 and -12 is vertical, and +3
            // and +2 is too small to decide.
            Assert.Equal(DragMoveType.Horizontal, CocoScrollDragButton.GetMoveType(new Vector2(100f, 100f), new Vector2(110f, 96f)));
            Assert.Equal(DragMoveType.Vertical, CocoScrollDragButton.GetMoveType(new Vector2(100f, 100f), new Vector2(97f, 88f)));
            Assert.Equal(DragMoveType.None, CocoScrollDragButton.GetMoveType(new Vector2(100f, 100f), new Vector2(103f, 102f)));
        }

        [Fact]
        public void NoTouchWhileTheGameTurnsTouchOff()
        {
            TestBoot.Boot("Spa");
            Cell[] cells;
            CocoScrollControl list = BuildList(out cells);
            // Touch is turned off before both the tap and the drag.
            CocoMainController.Instance.TouchEnable = false;
            Marker("Aside", cells[0].transform.position + new Vector3(1.5f, 0f, 0f));
            Player.Program.Tap("cell0");
            Player.Program.Drag("cell0", "Aside", new Vector2(0.5f, 0.5f));
            Assert.Equal(0, cells[0].clicks);
            Assert.Null(cells[0].parentAtDragOut);
        }
    }
}
