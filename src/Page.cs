/*
 * Shows one menu screen: a text or image title above a vertical list of Items, with hit testing
 * that maps a tap to a row. Rows are laid out by index through GetItemCenter, so AddItem and
 * ItemClicked agree on where each row is.
 */
using System;
using System.Collections.Generic;

namespace ShootinGallery
{
    class Page
    {
        private List<Item> _items = new List<Item>();

        bool _imageTitle;
        string _title;
        Costume _img;
        int _imgSize;

        int _selected = -1;
        public int Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public Page(string title)
        {
            _imageTitle = false;
            _title = title;
            _img = null;
        }
        /// <summary>
        /// size is the number of rows of space the image takes before the first item; the image is
        /// centered at x 240, half its height plus 10 from the top.
        /// </summary>
        public Page(Costume img, int size, float height)
        {
            _imageTitle = true;
            _title = null;
            _imgSize = size;
            _img = img;
            _img.X = 240f;
            _img.Y = (height / 2) + 10;
        }

        public float GetItemCenter(int num)
        {
            // Rows are 92.8 pixels apart (64 * 1.45). With a text title, item 0 centers at 122.8
            // and item 1 at 215.6; an image of size 1 pushes item 0 to 215.6.
            return (num + 1 + _imgSize) * Item.HEIGHT * 1.45f + 30;
        }

        public FarseerGames.FarseerPhysics.Mathematics.Vector2 GetItemPos(int num)
        {
            return new FarseerGames.FarseerPhysics.Mathematics.Vector2(240f, GetItemCenter(num));
        }

        public int ItemClicked(FarseerGames.FarseerPhysics.Mathematics.Vector2 pos)
        {
            // Outside x 48 to 432 nothing matches; inside that band, the first row whose center
            // lies strictly within 32 pixels of the tap wins.
            if ((pos.X < 240f - Item.WIDTH / 2  ) || (pos.X > 240f + Item.WIDTH / 2 ))
                return -1;
            for (int i = 0; i < _items.Count; i++)
                if (pos.Y > GetItemCenter(i) - Item.HEIGHT / 2  &&
                    pos.Y < GetItemCenter(i) + Item.HEIGHT / 2 )
                    return i;
            return -1;
        }
        public void AddItem(Item i)
        {
            // The position comes from the count before adding, so items stack in insertion order.
            i.SetPosition(GetItemPos(_items.Count));
            _items.Add(i);
        }

        public void Draw()
        {
            if (_imageTitle)
            {
                _img.Draw();
            }
            else
            {
                TextActor title = new TextActor(new FarseerGames.FarseerPhysics.Mathematics.Vector2(240f - Item.WIDTH / 2 + Item.ICONSIZE / 2, 10), _title, 2f);
                title.updateNow();
            }
            foreach (Item i in _items)
                i.Draw();
            // Selected -1 highlights no row.
            for (int i = 0; i < _items.Count; i++)
                _items[i].Draw(_selected == i);
        }

        public void Click(int x,int y)
        {
            Click(new FarseerGames.FarseerPhysics.Mathematics.Vector2(x, y));
        }
        public void Click(FarseerGames.FarseerPhysics.Mathematics.Vector2 pos)
        {
            int item = ItemClicked(pos);
            // Taps between rows or off the bar do nothing.
            if (item != -1)
                _items[item].Click();
        }
        public void Close()
        {
        }
    }
}
