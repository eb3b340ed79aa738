/*
 * Plain mutable struct grouping byte coordinates X and Y with a byte Value.
 */
namespace TeletextMeddler
{
    public struct TTXYD
    {
        public byte X;
        public byte Y;
        public byte Value;
    }
}
