/*
 * Three status choices, Auto, Open and Closed, numbered zero to two.
 */
namespace FieldPro.ViewModel
{
    public enum NPStatusChoices
    {
        Auto = 0,
        Open = 1,
        Closed = 2,
    }
}
