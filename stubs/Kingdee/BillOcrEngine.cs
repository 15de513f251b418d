// Stand-in for the bill scanner and its vendor's OCR SDK (a device, Kingdee.BOS.WinForm.BillOcrEngine). No scanner is
// attached here: every call answers so through its error code, and GetErroInformation says it.
namespace Kingdee.BOS.WinForm.BillOcrEngine
{
    public class BillOcrEngine
    {
        public const int NoScanner = -1;

        public bool IsInit
        {
            get { return false; }
        }

        public string GetErroInformation(int errorCode)
        {
            return errorCode == NoScanner ? "未连接扫描仪: no scanner or OCR engine is attached to this machine." : "OCR error " + errorCode;
        }

        public int InitForm(string userId)
        {
            return NoScanner;
        }

        public int LoadTemplate(string templatePath)
        {
            return NoScanner;
        }

        public int SetFormTypes(int[] formTypes, int count)
        {
            return NoScanner;
        }

        public void SetRecBankStateMent(bool value) { }

        public void SetERPBill(bool value) { }

        /// <summary>Leaves the buffer blank: there is no scanner to read a serial number from.</summary>
        public void GetScannerSerialNumber(char[] serialNumber) { }

        public bool IsHavePaper()
        {
            return false;
        }

        public void AcquireAndRecogImage(string imagePath, ref int cellCount, ref int modId)
        {
            cellCount = 0;
            modId = NoScanner;
        }

        public int LoadImage(string fileName)
        {
            return NoScanner;
        }

        public int RecognizeForm(ref int cellCount, ref int modId)
        {
            cellCount = 0;
            return NoScanner;
        }

        public void GetFieldName(int index, char[] fieldName, ref int length)
        {
            length = 0;
        }

        public void GetRecognizeResult(int index, char[] result, ref int length)
        {
            length = 0;
        }

        public void GetCellType(int index, ref int cellType)
        {
            cellType = 0;
        }
    }
}
