/*
 * Generic page of results holding the search keyword, page index and size, total item count and
 * that page's items.
 */
using System.Collections.Generic;

namespace AndroidApp4.Model
{
    public class DataModel<T>
    {
        public string keyword { get; set; }
        public int pageIndex { get; set; }
        public int pageSize { get; set; }
        public int totalItem { get; set; }
        public IEnumerable<T> Items { get; set; }
    }
}
