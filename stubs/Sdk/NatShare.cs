// Stand-in for NatShare (the native share sheet plugin): keeps the shared image's size and text.
using System.Collections.Generic;
using UnityEngine;

namespace NatShareU
{
    public static class NatShare
    {
        public static readonly List<(int width, int height, string message)> Shared = new List<(int, int, string)>();

        public static bool Share(Texture2D image, string message)
        {
            if (image == null)
            {
                return false;
            }
            Shared.Add((image.width, image.height, message));
            Debug.Log("[NatShare] " + image.width + "x" + image.height + " " + message);
            return true;
        }
    }
}
