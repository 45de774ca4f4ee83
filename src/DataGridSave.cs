/*
 * Plain serializable record of a grid's line and column counts, its pack and level names, and one
 * color per cell held as nested lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class DataGridSave
    {
        [SerializeField]
        public int lineCount;

        [SerializeField]
        public int columnCount;

        [SerializeField]
        public string packName = "";

        [SerializeField]
        public string levelName = "";

        [SerializeField]
        public List<List<Color>> cellsColors = new List<List<Color>>();
    }
}
