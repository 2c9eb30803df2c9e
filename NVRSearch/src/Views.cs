/*
 * Static tables describing tiled view grids. Each viewNLayout array holds one row per tile, given
 * as two grid coordinates followed by two spans; the tiles of each table cover a square or
 * rectangular grid exactly once. viewForcameras maps a camera count to a view size so a grid large
 * enough for every camera can be chosen.
 */
namespace NVRSearch
{
    public class Views
    {
        /// <summary>
        /// Four single cells in a 2 by 2 grid.
        /// </summary>
        public static int[,] view4Layout =
        {
            { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 },
        };

        /// <summary>
        /// Six single cells, three along the first coordinate and two along the second.
        /// </summary>
        public static int[,] view6Layout =
        {
            { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 },
            { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 },
        };

        /// <summary>
        /// One 3 by 3 tile at the origin plus seven single cells along the far edges of a 4 by 4
        /// grid: 9 + 7 = 16 cells.
        /// </summary>
        public static int[,] view8Layout =
        {
            { 0, 0, 3, 3 }, { 3, 0, 1, 1 }, 
            { 3, 1, 1, 1 }, { 3, 2, 1, 1 }, 
            { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 },
        };

        /// <summary>
        /// Nine single cells in a 3 by 3 grid.
        /// </summary>
        public static int[,] view9Layout =
        {
            { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 },
            { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 },
            { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 },
        };

        /// <summary>
        /// Two 2 by 2 tiles across the first two lines plus eight single cells fill a 4 by 4 grid:
        /// 8 + 8 = 16 cells.
        /// </summary>
        public static int[,] view10Layout =
        {
            { 0, 0, 2, 2 }, { 2, 0, 2, 2 }, 
            { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, 
            { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 },
        };

        /// <summary>
        /// Twelve single cells, four along the first coordinate and three along the second.
        /// </summary>
        public static int[,] view12Layout =
        {
            { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 },
            { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 },
            { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 },
        };

        /// <summary>
        /// Sixteen single cells in a 4 by 4 grid.
        /// </summary>
        public static int[,] view16Layout =
        {
            { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 },
            { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 },
            { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 },
            { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 },
        };

        /// <summary>
        /// Twenty-five single cells in a 5 by 5 grid.
        /// </summary>
        public static int[,] view25Layout =
        {
            { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 }, { 4, 0, 1, 1 },
            { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 }, { 4, 1, 1, 1 },
            { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, { 4, 2, 1, 1 },
            { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 }, { 4, 3, 1, 1 },
            { 0, 4, 1, 1 }, { 1, 4, 1, 1 }, { 2, 4, 1, 1 }, { 3, 4, 1, 1 }, { 4, 4, 1, 1 },
        };

        /// <summary>
        /// One 2 by 2 tile at the origin plus 32 single cells fill a 6 by 6 grid: 4 + 32 = 36 cells
        /// in 33 rows.
        /// </summary>
        public static int[,] view33Layout =
        {
            { 0, 0, 2, 2 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 }, { 4, 0, 1, 1 }, { 5, 0, 1, 1 },
            { 2, 1, 1, 1 }, { 3, 1, 1, 1 }, { 4, 1, 1, 1 }, { 5, 1, 1, 1 },
            { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, { 4, 2, 1, 1 }, { 5, 2, 1, 1 },
            { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 }, { 4, 3, 1, 1 }, { 5, 3, 1, 1 },
            { 0, 4, 1, 1 }, { 1, 4, 1, 1 }, { 2, 4, 1, 1 }, { 3, 4, 1, 1 }, { 4, 4, 1, 1 }, { 5, 4, 1, 1 },
            { 0, 5, 1, 1 }, { 1, 5, 1, 1 }, { 2, 5, 1, 1 }, { 3, 5, 1, 1 }, { 4, 5, 1, 1 }, { 5, 5, 1, 1 },
        };
        /// <summary>
        /// Entry i is the smallest view size of at least i + 1, so index 4 holds 6 and index 16
        /// holds 25; the 64 entries cover indexes 0 to 63, and any other index throws.
        /// </summary>
        public static int[] viewForcameras =
        {
            1,
            4,
            4,
            4,
            6,
            6,
            8,
            8,
            9,
            10,
            12,
            12,
            16,
            16,
            16,
            16,
            25,
            25,
            25,
            25,
            25,
            25,
            25,
            25,
            25,
            32,
            32,
            32,
            32,
            32,
            32,
            32,
            64, 64, 64, 64, 64, 64, 64, 64,
            64, 64, 64, 64, 64, 64, 64, 64,
            64, 64, 64, 64, 64, 64, 64, 64,
            64, 64, 64, 64, 64, 64, 64, 64
        };
    }
}
