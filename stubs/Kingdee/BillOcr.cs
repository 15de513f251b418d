// Stand-in for the Kingdee OCR business entities (Kingdee.BOS.BusinessEntity.BillOcr) and the operation results of
// the Kingdee server (Kingdee.BOS.Core.DynamicForm) that BillOcrFormProxy saves and reads.
using System.Collections.Generic;
using System.IO;

namespace Kingdee.BOS.Core.DynamicForm
{
    public interface IOperationResult
    {
        bool IsSuccess { get; }
        OperateResultCollection OperateResult { get; }
        List<ValidationErrorInfo> ValidationErrors { get; }
    }

    public class OperationResult : IOperationResult
    {
        public bool IsSuccess { get; set; }
        public OperateResultCollection OperateResult { get; } = new OperateResultCollection();
        public List<ValidationErrorInfo> ValidationErrors { get; } = new List<ValidationErrorInfo>();
    }

    public class OperateResult
    {
        public string Message { get; set; }
    }

    public class OperateResultCollection : List<OperateResult> { }

    public class ValidationErrorInfo
    {
        public string Message { get; set; }
    }
}

namespace Kingdee.BOS.BusinessEntity.BillOcr
{
    public class OcrCell
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public int CellType { get; set; }
    }

    /// <summary>One recognised bill: its image, the template it was read with and the cells read.</summary>
    public class BillOcrResult
    {
        public byte[] Image { get; set; }
        public int ModId { get; set; }
        public long TemplateId { get; set; }
        public string TemplateFileName { get; set; }
        public List<OcrCell> OcrResult { get; } = new List<OcrCell>();
    }

    public class BillOcrResultCollection : List<BillOcrResult> { }

    public static class CommonFunc
    {
        /// <summary>The bytes of an image file; null where the scanner wrote none.</summary>
        public static byte[] GetImage(string path)
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
    }
}
