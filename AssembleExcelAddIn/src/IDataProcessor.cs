/*
 * Defines a contract with one parameterless Process step that returns nothing.
 */
namespace AssembleExcelAddIn
{
    interface IDataProcessor
    {
        void Process();
    }
}
