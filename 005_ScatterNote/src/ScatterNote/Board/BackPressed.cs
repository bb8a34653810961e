/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace ScatterNote.Board
{
    public delegate void BackPressed();
}
