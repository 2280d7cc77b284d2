/*
 * Names the built-in column types as string constants; Options offers Date Created, Date Deleted
 * and Count as choices and leaves None out.
 */
using System;
using System.Collections.Generic;

namespace AssembleExcelAddIn {
    class BuiltIn {

        public BuiltIn () {

        }

        public BuiltIn(string type) {
            this.Type = type;
        }

        /// <summary>
        /// A single static list is shared, so any change to it is seen by every caller.
        /// </summary>
        public static List<BuiltIn> Options { get; } = new List<BuiltIn>() {
            new BuiltIn() {
                Type = _DateCreated
            },
            new BuiltIn() {
                Type = _DateDeleted
            },
            new BuiltIn() {
                Type = _Count
            }
        };

        public string Type { get; set; }

        public const string _DateCreated = "Date Created";
        public const string _DateDeleted = "Date Deleted";
        public const string _None = "None";
        public const string _Count = "Count";
    }
}
