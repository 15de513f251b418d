// Stand-in for the client of the Kingdee server's OCR service (Kingdee.BOS.KDS.ServiceFacade.KDServiceClient); no such
// service is here. Scanner registration is a licence check and stays in force: GetScannerSign always answers that the
// scanner is not registered, and nothing here makes a key or a signature.
using System;
using Kingdee.BOS.BusinessEntity.BillOcr;
using Kingdee.BOS.Core.DynamicForm;

namespace Kingdee.BOS.KDS.ServiceFacade.KDServiceClient
{
    public class BillOcrServiceProxy
    {
        public string GetScannerSign(string serialNumber)
        {
            return string.Empty;
        }

        public Tuple<byte[], byte[], byte[]> LoadTemplateFileById(long templateId)
        {
            return Tuple.Create<byte[], byte[], byte[]>(null, null, null);
        }

        public IOperationResult SaveOcrResult(BillOcrResultCollection ocrResults)
        {
            OperationResult result = new OperationResult();
            result.ValidationErrors.Add(new ValidationErrorInfo { Message = "The Kingdee server's OCR service is not reachable from this machine." });
            return result;
        }
    }
}
