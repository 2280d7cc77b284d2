/*
 * Holds the Assemble property id that a mapped column reads.
 */
namespace AssembleExcelAddIn {
    class Column {
        public Column () {

        }

        public Column(string propID) {
            PropertyID = propID;
        }

        public string PropertyID { get; set; }
    }
}
