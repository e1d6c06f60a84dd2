/*
 * Declares an empty internal class, usable only within its own assembly.
 */
namespace Model.Partners.IxnoFen;

internal class IxnoFenDummy
{
}
