// Works around Mono's GridView, which generates no columns for a data reader (it keeps only the
// properties whose component type is the record's own class): where it generated none, the reader's
// columns become bound fields, kept in view state for the postbacks that do not bind the grid again.
// Web.config maps every asp:GridView to this class.
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;

namespace Stubs
{
    public class ReaderGridView : GridView
    {
        protected override ICollection CreateColumns(PagedDataSource dataSource, bool useDataSource)
        {
            ICollection fields = base.CreateColumns(dataSource, useDataSource);
            if (fields.Count > 0 || !AutoGenerateColumns)
                return fields;
            IDataRecord reader = useDataSource ? dataSource.DataSource as IDataRecord : null;
            if (reader != null)
            {
                string[] names = new string[reader.FieldCount];
                for (int i = 0; i < names.Length; i++)
                    names[i] = reader.GetName(i);
                ViewState["ReaderFields"] = names;
            }
            ArrayList all = new ArrayList(fields);
            foreach (string name in (string[])ViewState["ReaderFields"] ?? new string[0])
                all.Add(new BoundField { DataField = name, HeaderText = name });
            return all;
        }
    }
}
