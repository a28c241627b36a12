/*
 * Holds a list of pages and the index of the one shown; Update draws only that page, and Click
 * forwards the point to it. GotoPage and SetPage take indexes in the order pages were added and do
 * not check them.
 */
using System.Collections.Generic;

namespace ShootinGallery
{
    class Menu
    {
        int _curPage = 0;
        private List<Page> _pages = new List<Page>();

        public Menu()
        {
        }

        public void AddPage(Page p)
        {
            _pages.Add(p);
        }
        public void SetPage(int pageNum, Page p)
        {
            _pages[pageNum] = p;
        }
        public void GotoPage(int pageNum)
        {
            _curPage = pageNum;
        }

        public void Update()
        {
            _pages[_curPage].Draw();
        }
        public void Click(int x, int y)
        {
            Click(new FarseerGames.FarseerPhysics.Mathematics.Vector2(x, y));
        }
        public void Click(FarseerGames.FarseerPhysics.Mathematics.Vector2 pos)
        {
            _pages[_curPage].Click(pos);
        }
        public void Close()
        {
            foreach (Page p in _pages)
                p.Close();
        }
    }
}
