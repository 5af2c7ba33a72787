using System;
using System.Linq;
using System.Threading.Tasks;
using data.fiscal.io;
using util.fiscal.io;

namespace srv.fiscal.io
{
    public class clsSoftErrorService
    {
        /// <summary>
        /// Stores the messages of one run of a part of the program as one SoftError record: its
        /// type is the worst of the messages ("E", "W", else "I").
        /// </summary>
        public async Task funcCreateAsync(string pSource, clsReturn pclsReturn)
        {
            await new clsDataSoftError().funcInsertAsync(new SoftError
            {
                ErrId = Guid.NewGuid().ToString(),
                ErrSource = pSource,
                ErrDate = DateTime.Now.ToString(clsTaskManager.consDateFormat),
                ErrMachine = Environment.MachineName,
                ErrType = pclsReturn.HasError ? "E" : pclsReturn.HasWarning ? "W" : "I",
                ErrText = string.Join(Environment.NewLine, pclsReturn.Messages.Select(m => m.Type + " " + m.Number + " - " + m.Message))
            });
        }
    }
}
