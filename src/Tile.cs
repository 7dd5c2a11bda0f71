/*
 * Album tile view: it inflates the Tile layout into itself, shows an album's name and a picture
 * from it, and raises TileClicked with itself when its inner panel is tapped, so the owner can
 * read Name and PicPath to pick a destination.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Net;


using Java.IO;
using Android.Database;
using Android.Graphics;
using Android.Provider;

namespace CopyMovePhotos
{
    public class Tile : LinearLayout
    {
        TextView lblName;
        ImageView picAlbum;
        LinearLayout pnlAlbum;

        /// <summary>
        /// Filled by the constructor; PicPath is the file of one picture in the album.
        /// </summary>
        public string ID="";
        public string Name="";
        public string PicPath = "";
        Context MyContext;

        public delegate void delClicked(Tile objTile);
        public event delClicked TileClicked;

        public Tile(Context context,string pID,string pName,string pPic):base(context)
        {
            GVTab.AddViewFromXML(this, Resource.Layout.Tile);
            MyContext = context;
            ID = pID;
            Name = pName;
            PicPath = pPic;

            lblName = FindViewById<TextView>(Resource.Id.lblName);
            picAlbum = FindViewById<ImageView>(Resource.Id.picAlbum);
            pnlAlbum = FindViewById<LinearLayout>(Resource.Id.pnlAlbum);

            lblName.Text = pName;
            try
            {
                // The picture is decoded from the file at full size; a decoding exception leaves
                // the image empty rather than failing the tile.
                picAlbum.SetImageBitmap(BitmapFactory.DecodeFile(pPic));
            }
            catch
            {
            }
            pnlAlbum.Click += (a,e)=>
            {
                // With no handler attached, the click is ignored.
                if (TileClicked != null)
                {
                    TileClicked(this);
                }
            };
        }
    }
}
