using System;
using UnityEngine;


namespace LorneVex
{
    [Serializable]
    public class VoxelWorld 
    {
        /// <summary>
        /// Serializable so Unity can show and store it in Inspector fields.
        /// </summary>
        public int ID;
        public string worldName;

    }
}
