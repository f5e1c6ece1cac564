/*
 * Lets implementers report a category index as an unsigned 16-bit number.
 */
namespace TalvaRel.brasaRo
{
    internal interface IHelper
    {
        ushort CategoryIndex { get; }
    }
}
