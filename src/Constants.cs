/*
 * Declares one shared float constant, a cell offset of 2.
 */
namespace MelsaVo
{
    public class Constants
    {
        public const float CellsOffset = 2f;
    }
}
