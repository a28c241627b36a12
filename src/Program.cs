/*
 * Runs the game by showing Form1 on the Windows Forms message loop.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Shootin.Tests")]

namespace ShootinGallery
{
    static class Program
    {
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
