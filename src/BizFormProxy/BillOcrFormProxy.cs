/*
 * Drives a scan-and-recognize form. It wires up the template combo box, the init button and the
 * scan button, and checks that the local recognition client, the license file and a recent enough
 * client version are present. Initialization starts the recognition engine with the license user
 * id, loads the chosen template and checks the attached scanner's serial number against an RSA
 * signature fetched from the service. A scan either feeds sheets from the scanner in a loop,
 * saving every three results on background workers, or recognizes files the user picks and saves
 * them in one call. Save results collect in a shared list that is raised to the form as a
 * SanRecogOver event, and failures collect in one message shown at the end.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

using Kingdee.BOS.XPF.Component;
using Kingdee.BOS.XPF.Component.FormProxy;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using Kingdee.BOS.XPF.Component.Ctrl;
using Kingdee.BOS.XPF.Controls;
using Kingdee.BOS.XPF.K3.Component.CtrlProxy;

using Kingdee.BOS.Client.Core;

using DevExpress.Xpf.Scheduler;
using Kingdee.BOS.KDS.ServiceFacade.KDServiceClient;
using Kingdee.BOS.WinForm.BillOcrEngine;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.BillOcr;
using Kingdee.BOS.Resource;
using Kingdee.BOS.JSON;
using System.Windows.Forms;
using Kingdee.BOS.Core.DynamicForm;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using System.Security.Cryptography;
using Kingdee.BOS.Util;
using System.Text.RegularExpressions;

namespace Kingdee.BOS.XPF.K3.Component.BizFormProxy
{
    /// <summary>
    /// Holds the engine, the control proxies and the per-scan state for one form. Instances come
    /// from the factory registered in SelfRegister or from NewInstance.
    /// </summary>
    [Description("扫描识别界面特殊处理")]
    public class BillOcrFormProxy : KDDynamicFormProxy
    {
        #region 常量
        /// <summary>
        /// Lowest client version accepted. LoadFormControls compares it with the version read from
        /// the license file's third line and stops with an error when that version is smaller.
        /// </summary>
        private const int _currVersion = 20191128;
        /// <summary>
        /// AsynSanRecog hands a batch to DoAsynSave as soon as the pending collection reaches this
        /// count. Fewer leftover results are saved synchronously after scanning ends.
        /// </summary>
        private const int DoSaveCount = 3;//批量保存的张数
        /// <summary>
        /// RSA public key in .NET XML form, loaded by VerifySigned to check the service-supplied
        /// signature of the scanner serial number.
        /// </summary>
        private const string _publicKey = "<RSAKeyValue><Modulus>pZRkCLLVWSeXFh+lex8hSqK3q5I/hnEmoewI9/TeitHEOMSRKMObifnMd9xtYdzg0mxzzdoQx/xaoC99Tig168ksuND3DgHTBb7Dz1OKAotpWhZ8VSTjwB9/zxGgrMovtm8hfA83CCbS4azrW7SuCm1q5Os+caAMUFJmdJpPz88=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        #endregion

        #region 成员变量
        /// <summary>
        /// InitOcrEngine sets these two together. BtnSanRecog_Click refuses to scan and shows
        /// _verifyMsg while _verifySigned is false.
        /// </summary>
        private string _verifyMsg = string.Empty;
        private bool _verifySigned = false;
        /// <summary>
        /// LoadTemplates takes the template id and local file name from the combo value, and they
        /// are stamped onto every recognized result.
        /// </summary>
        private long _templateId;
        private string _templateFileName = "";
        private BillOcrEngine billOcrEngine = null;
        /// <summary>
        /// Form type codes. They are passed to SetFormTypes and compared with the form type id the
        /// engine reports for a recognized sheet; only WINTONE_USD and WINTONE_VAT are used here.
        /// </summary>
        private int WINTONE_USD = 0, WINTONE_VE = 1, WINTONE_CHECK = 2, WINTONE_VAT = 3, WINTONE_ACCEPT = 4;
        private BillOcrServiceProxy _billOcrServiceProxy = new BillOcrServiceProxy();
        /// <summary>
        /// Save results gathered during one scan. Background workers add to it under a lock, and it
        /// is cleared whenever a scan starts.
        /// </summary>
        private OperateResultCollection _lstOperateResult = new OperateResultCollection();
        private IOperationResult _operationResult;
        private string _ocrSaveMsg = string.Empty;//识别结果保存失败的提示信息
        private System.Threading.CountdownEvent _pendingSaves;//扫描中未完成的异步保存

        private KDComboBoxProxy _cboOcrTemplate;
        private KDWorkButtonProxy _btnInit;
        private KDWorkButtonProxy _btnSanRecog;
        private KDLabelProxy _lblInitResult;
        private KDCheckBoxProxy _chkInputRecog;

        private bool _isSanning = false;//是否正在识别中
        private string _initErrorMsg = string.Empty;//初始化扫描仪错误信息
        /// <summary>
        /// Starts at int.MaxValue, so a license file without a version line passes the
        /// minimum-version check.
        /// </summary>
        private int _version = int.MaxValue;
        /// <summary>
        /// User id parsed from the license file; GetLicense caches it once it is non-blank.
        /// </summary>
        private string _strUserId = string.Empty;
        #endregion


        #region 属性
        /// <summary>
        /// 识别模版文件目录
        /// </summary>
        private string TemplatePath
        {
            // TemplatePath, LicensePath and OcrResultPath are appended directly to the application
            // base directory.
            get { return AppDomain.CurrentDomain.BaseDirectory + "Templates"; }
        }
        /// <summary>
        /// 授权文件
        /// </summary>
        private string LicensePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "UserID.txt"; }
        }
        /// <summary>
        /// 识别结果输出目录
        /// </summary>
        private string OcrResultPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "OcrResult"; }
        }
        #endregion

        /// <summary>
        /// 向代理工厂注册自己
        /// </summary>
        internal static void SelfRegister()
        {
            // Registers a factory under the full type name, so the control factory can create this
            // proxy for forms that name it.
            K3ControlProxyHelper.RegisteControlType(
                "Kingdee.BOS.XPF.K3.Component.BizFormProxy.BillOcrFormProxy",
                () => new BillOcrFormProxy());
        }
        public override IKDControlProxy NewInstance()
        {
            return new BillOcrFormProxy();
        }
        /// <summary>
        /// 注销按钮点击事件
        /// </summary>
        public override void Release()
        {
            // Detaches the button handlers attached in LoadFormControls.
            _btnInit.Click -= BtnInit_Click;
            _btnSanRecog.Click -= BtnSanRecog_Click;
        }

        protected override void LoadFormControls(JSONObject config)
        {
            // Base loading must run first so that ControlFactoryProxy can find the form's controls
            // by key.
            base.LoadFormControls(config);

            var cboOcrTemplateItem = (KDItemContainerProxy)this.ControlFactoryProxy.GetCmp("FOcrTemplate");
            _cboOcrTemplate = cboOcrTemplateItem.ControlProxy as KDComboBoxProxy;
            // A template change only reloads templates once an engine exists; before that,
            // initialization loads them itself.
            _cboOcrTemplate.SelectionChanged += _cboOcrTemplate_SelectionChanged;

            _btnInit = (KDWorkButtonProxy)this.ControlFactoryProxy.GetCmp("FBtnInit");
            // If either button is missing, nothing else is wired up, and the install and version
            // checks below are skipped.
            if (_btnInit == null)
            {
                return;
            }
            _btnSanRecog = (KDWorkButtonProxy)this.ControlFactoryProxy.GetCmp("FBtnSanRecog");
            if (_btnSanRecog == null)
            {
                return;
            }
            _btnInit.Click += BtnInit_Click;
            _btnSanRecog.Click += BtnSanRecog_Click;
            _lblInitResult = (KDLabelProxy)this.ControlFactoryProxy.GetCmp("FInitResult");

            var chkInputRecogItem = (KDItemContainerProxy)this.ControlFactoryProxy.GetCmp("FIsInputRecog");
            _chkInputRecog = chkInputRecogItem.ControlProxy as KDCheckBoxProxy;

            #region 判断客户端程序是否存在
            // The client counts as installed only when both the template folder and the license
            // file exist.
            if (!Directory.Exists(TemplatePath) || !File.Exists(LicensePath))
            {
                ShowErrorMesage("智能扫描记账客户端程序未安装，请先安装。\n客户端程序下载地址：https://downloads.example/ocr-client \n提取码：xxxx", "");
                return;
            }
            // Reads the user id and the version into fields; the return value is not needed here.
            GetLicense(); 
            #endregion
            // _version drops below int.MaxValue only when the license file has a third line.
            if (_version < _currVersion)
            {
                ShowErrorMesage("当前扫描记账客户端程序版本过低。\n新版本程序下载地址：https://downloads.example/ocr-client \n提取码：xxxx", "");
                return;
            }
        }

        /// <summary>
        /// Splits the license text on CRLF. The second and third lines each hold key=value, and the
        /// part after the first '=' becomes the user id and the version respectively; for example,
        /// a second line of 'x=abc' yields 'abc'. A cached non-blank id is returned without reading
        /// the file. Any failure is shown as an error, and the method returns whatever id was
        /// parsed so far, possibly empty.
        /// </summary>
        private string GetLicense()
        {
            if (!string.IsNullOrWhiteSpace(_strUserId))
            {
                return _strUserId;
            }
            try
            {
                //授权
                var strmRd = new StreamReader(LicensePath);
                string strLicense = strmRd.ReadToEnd();
                strmRd.Close();
                var licenses = Regex.Split(strLicense, "\r\n");

                string userIdStr = licenses[1];
                if (!string.IsNullOrWhiteSpace(userIdStr))
                {
                    _strUserId = Regex.Split(userIdStr, "=")[1];
                }
                // The version line is optional; with only two lines, _version keeps its default.
                if (licenses.Count() > 2)
                {
                    var versionStr = licenses[2];
                    if (!string.IsNullOrWhiteSpace(versionStr))
                    {
                        this._version = Convert.ToInt32(Regex.Split(versionStr, "=")[1]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ShowErrorMesage("获取License失败，检查安装目录的UserID.txt文件。", ex.Message);
            }
            return _strUserId;
        }

        #region UI事件处理
        private void _cboOcrTemplate_SelectionChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (billOcrEngine != null)
            {
                LoadTemplates();
            }
        }

        private void BtnSanRecog_Click(object sender, KDWorkButtonClickEventArgs e)
        {
            // TryInitOcrEngine creates a fresh engine, loads templates and verifies the scanner.
            // It shows its failures rather than throwing them, so the signature check below
            // decides whether to continue.
            if (billOcrEngine == null || !billOcrEngine.IsInit)
            {
                TryInitOcrEngine();
            }
            if (!_verifySigned)
            {
                ShowErrorMesage(_verifyMsg, "");
                return;
            }
            // The checkbox chooses importing files over scanning.
            if (_chkInputRecog.Control.IsChecked.Value)//导入图片识别
            {
                InputRecog();
                return;
            }
            AsynSanRecog();
        }

        //不同的识别模板，不同的id和模板文件名,使用下拉框的值。
        private void GetTestTemplateInfo()
        {
            // Expects the combo value as 'id&fileName' with exactly two parts. Anything else shows
            // an error and leaves the previous template id and file name in place.
            var templateInfo = _cboOcrTemplate.Value.ToString().Split('&');
            if (templateInfo.Length != 2)
            {
                ShowErrorMesage(ResManager.LoadKDString("识别模板加载失败。", "0025697000007530"));
                return;
            }
            _templateId = Convert.ToInt64(templateInfo[0]);
            _templateFileName = templateInfo[1];
        }
        #endregion


        #region 异步连续扫描，每3张存储一次
        /// <summary>
        /// 异步连续扫描，每3张存储一次
        /// </summary>
        private void AsynSanRecog()
        {
            // _isSanning turns a second click during a scan into a no-op. The finally block resets
            // it even when scanning throws.
            if (_isSanning)
            {
                return;
            }

            _lstOperateResult.Clear();
            _ocrSaveMsg = string.Empty;
            _isSanning = true;
            // The initial count of 1 stands for the loop itself, so the event cannot reach zero
            // while batches are still being added. AddCount on an event that is already at zero
            // throws.
            _pendingSaves = new System.Threading.CountdownEvent(1);
            try
            {
                // Scanned images are written to the OcrResult folder under the base directory.
                var sPath = AppDomain.CurrentDomain.BaseDirectory + @"\OcrResult\";
                bool moreSheet = true;
                int sheets = 0;
                // The engine fills these: sheets becomes the number of recognized cells and re the
                // form type id, and both are passed on to GetRecogResult.
                int re = -2;
                BillOcrResultCollection ocrResultCollection = new BillOcrResultCollection();//要保存的集合
                int index = 0;
                while (moreSheet)
                {
                    // Each pass builds one result. The image name joins a seconds timestamp with a
                    // running index, so sheets scanned within the same second still get distinct
                    // names, such as image_<timestamp>0.jpg and then image_<timestamp>1.jpg.
                    BillOcrResult model = new BillOcrResult();

                    //扫描图片
                    string imgpath = string.Concat(sPath, "image_",
                        DateTime.Now.ToString("yyyyMMddHHmmss"), index++, ".jpg");

                    //从插针扫描仪获取图片文件
                    billOcrEngine.AcquireAndRecogImage(imgpath, ref sheets, ref re);
                    // The image is read back from the file the engine has just written.
                    model.Image = CommonFunc.GetImage(imgpath);

                    model.ModId = re;
                    model.TemplateId = _templateId;
                    model.TemplateFileName = _templateFileName;

                    GetRecogResult(model, sheets, re);

                    ocrResultCollection.Add(model);

                    // With DoSaveCount at 3, seven sheets give two background batches of three
                    // plus a final synchronous save of one. DoAsynSave clears the collection after
                    // handing off its copy.
                    if (ocrResultCollection.Count == DoSaveCount)//记录保存工作量
                    {
                        DoAsynSave(ocrResultCollection);
                    }

                    // The loop body runs at least once, then repeats while the scanner reports
                    // more paper.
                    moreSheet = billOcrEngine.IsHavePaper();

                }

                // Releases the loop's own count, then blocks until every background save has
                // signaled.
                _pendingSaves.Signal();
                _pendingSaves.Wait();//等待异步保存完成
                // Leftover results below the batch size are saved on this thread.
                if (ocrResultCollection.Count > 0)
                {
                    DoSyncSave(ocrResultCollection);
                }

                // If any batch saved results, SanRecogOver is raised with the serialized list. A
                // save error message is shown only when nothing was saved at all.
                if (_lstOperateResult.Count > 0)
                {
                    var jsSerializer = new JavaScriptSerializer();
                    var resultJson = jsSerializer.Serialize(_lstOperateResult);
                    FireCustomEvents(Key, "SanRecogOver", resultJson);
                }
                else if (!string.IsNullOrWhiteSpace(_ocrSaveMsg))
                {
                    ShowErrorMesage(ResManager.LoadKDString("识别结果保存失败", "0025697000007529"), _ocrSaveMsg);
                }
            }
            finally
            {
                _isSanning = false;
            }

        }
        #endregion


        #region 图片识别
        /// <summary>
        /// 图片识别
        /// </summary>
        private void InputRecog()
        {
            if (_isSanning)
            {
                return;
            }

            _lstOperateResult.Clear();
            _ocrSaveMsg = string.Empty;
            _isSanning = true;

            try
            {
                // Several files may be picked; the filter offers jpg, tif, bmp and pdf.
                OpenFileDialog opd = new OpenFileDialog();
                opd.Multiselect = true;
                opd.Filter = "jpg (*jpg)|*.jpg|tif (*.tif)|*.tif|bmp (*.bmp)|*.bmp|pdf (*.pdf)|*.pdf||";
                if (opd.ShowDialog() == DialogResult.OK)
                {
                    string[] fileNames = opd.FileNames;
                    string strMsg = "";
                    // The engine is initialized here with the license user id if it is not yet
                    // initialized; this call does not load templates.
                    if (!billOcrEngine.IsInit)
                    {
                        billOcrEngine.InitForm(GetLicense());
                    }
                    var resultCollection = RecognizeLoadedImg(fileNames, out strMsg);
                    // If some files were recognized before a failure, they are saved, and the
                    // recognition error in strMsg is not shown.
                    if (resultCollection.Count > 0)
                    {
                        DoSyncSave(resultCollection);
                        if (_lstOperateResult.Count > 0)
                        {
                            var jsSerializer = new JavaScriptSerializer();
                            var resultJson = jsSerializer.Serialize(_lstOperateResult);
                            FireCustomEvents(Key, "SanRecogOver", resultJson);
                        }
                        else if (!string.IsNullOrWhiteSpace(_ocrSaveMsg))
                        {
                            ShowErrorMesage(ResManager.LoadKDString("识别结果保存失败", "0025697000007529"), _ocrSaveMsg);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(strMsg))
                    {
                        ShowErrorMesage(ResManager.LoadKDString("识别失败", "0025697000007531"), strMsg);
                    }
                }
            }
            finally
            {
                _isSanning = false;
            }
        }

        /// <summary>
        /// 识别已加载图片
        /// </summary>
        private BillOcrResultCollection RecognizeLoadedImg(string[] fileNames, out string strMsg)
        {
            // Loads and recognizes the files in order and stops at the first nonzero engine code.
            // It then returns the results gathered so far, with strMsg holding the engine's text
            // for that code. A clean run returns one result per file with strMsg empty.
            strMsg = "";
            BillOcrResultCollection ocrResultCollection = new BillOcrResultCollection();
            foreach (var fileName in fileNames)
            {
                int re = billOcrEngine.LoadImage(fileName);
                if (re != 0)
                {
                    strMsg = billOcrEngine.GetErroInformation(re);
                    return ocrResultCollection;
                }

                int sheets = -1;
                int mod = -1;
                // RecognizeForm fills sheets with the number of recognized cells and mod with the
                // form type id.
                re = billOcrEngine.RecognizeForm(ref sheets, ref mod);
                if (re != 0)
                {
                    strMsg = billOcrEngine.GetErroInformation(re);

                    return ocrResultCollection;

                }

                BillOcrResult billOcrResult = new BillOcrResult();
                #region 
                var img = CommonFunc.GetImage(fileName);
                billOcrResult.Image = img;

                billOcrResult.ModId = mod;
                billOcrResult.TemplateId = _templateId;
                billOcrResult.TemplateFileName = _templateFileName;
                #endregion
                GetRecogResult(billOcrResult, sheets, mod);

                ocrResultCollection.Add(billOcrResult);
            }
            return ocrResultCollection;
        }

        #endregion

        #region 保存（批量保存，一批3个）
        /// <summary>
        /// 同步保存
        /// </summary>
        private void DoSyncSave(BillOcrResultCollection ocrResultCollection)
        {
            // A batch is saved only if its first result has at least one cell. Otherwise the
            // "nothing recognized" message is set and nothing is sent.
            if (ocrResultCollection != null && ocrResultCollection.First().OcrResult.Count > 0)
            {
                try
                {
                    // The serialized cells are logged before the save, so they are kept even when
                    // the save fails.
                    var jsonStr = BillOcrResultToJson(ocrResultCollection);
                    LogOcrResult(jsonStr);

                    var operateResult = _billOcrServiceProxy.SaveOcrResult(ocrResultCollection);

                    if (operateResult.IsSuccess)
                    {
                        foreach (var result in operateResult.OperateResult)
                        {
                            _lstOperateResult.Add(result);
                        }
                    }
                    else
                    {
                        // On failure, the message lists validation errors first and then each
                        // operate result message, each ending in ';'.
                        StringBuilder sb = new StringBuilder();

                        foreach (var errorInfo in operateResult.ValidationErrors)
                        {
                            sb.Append(errorInfo.Message + ";");

                        }
                        _ocrSaveMsg = sb.ToString();

                        foreach (var result in operateResult.OperateResult)
                        {
                            sb.Append(result.Message + ";");
                        }

                        _ocrSaveMsg = sb.ToString();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the save become the message instead of propagating into the
                    // scan.
                    _ocrSaveMsg = ex.Message;
                }
            }
            else
            {
                _ocrSaveMsg = ResManager.LoadKDString("未识别到任何结果，请确认识别模版选择是否正确。", "0025697000007532");
            }
        }

        /// <summary>
        /// 异步保存
        /// </summary>
        /// <param name="ocrResultCollection"></param>
        private void DoAsynSave(BillOcrResultCollection ocrResultCollection)
        {
            // Logs the batch, then saves it on a BackgroundWorker while the scanning loop keeps
            // going.
            var jsonStr = BillOcrResultToJson(ocrResultCollection);
            LogOcrResult(jsonStr);

            BackgroundWorker backgroundWorker = new BackgroundWorker();
            // The event is captured in a local and counted up before the worker starts. The worker
            // therefore signals the same event the loop waits on, and the wait cannot finish
            // early.
            var pendingSaves = _pendingSaves;
            pendingSaves.AddCount();
            backgroundWorker.DoWork += (sender, e) =>
            {
                try
                {
                    backgroundWorker_DoWork(sender, e);
                }
                finally
                {
                    // Signaling in finally keeps the loop's wait from hanging when the save
                    // throws.
                    pendingSaves.Signal();
                }
            };

            // The worker receives the object returned by CreateCopy. The caller's collection is
            // then cleared, so the loop starts the next batch empty.
            BillOcrResultCollection argument = ObjectUtils.CreateCopy(ocrResultCollection) as BillOcrResultCollection;

            backgroundWorker.RunWorkerAsync(argument);

            ocrResultCollection.Clear();

        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            // Runs on a worker thread and applies the same first-result check as DoSyncSave.
            var ocrResultCollection = e.Argument as BillOcrResultCollection;
            if (ocrResultCollection != null && ocrResultCollection.First().OcrResult.Count > 0)
            {
                try
                {
                    var operateResult = _billOcrServiceProxy.SaveOcrResult(ocrResultCollection);
                    if (!operateResult.IsSuccess)
                    {
                        // The failure text joins validation errors and then operate result
                        // messages, each followed by ';', and no Refresh event is raised.
                        _ocrSaveMsg = string.Concat(operateResult.ValidationErrors.Select(x => x.Message + ";").Concat(operateResult.OperateResult.Select(x => x.Message + ";")));
                        return;
                    }

                    // The lock guards additions from workers that may finish at the same time.
                    lock (_lstOperateResult)
                    {
                        foreach (var result in operateResult.OperateResult)
                        {
                            _lstOperateResult.Add(result);
                        }
                    }

                }
                catch (Exception ex)
                {
                    _ocrSaveMsg = ex.Message;
                    return;
                }
                // Refresh is raised after each successful background batch, before the final
                // SanRecogOver.
                FireCustomEvents(Key, "Refresh", "");

            }
            else
            {
                _ocrSaveMsg = ResManager.LoadKDString("未识别到任何结果，请确认识别模版选择是否正确。", "0025697000007532");
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 识别结果序列化Json
        /// </summary>
        /// <param name="ocrResults"></param>
        /// <returns></returns>
        private string BillOcrResultToJson(BillOcrResultCollection ocrResults)
        {
            // Writes each cell as {Title:"...",Content:"...",CellType:n}, separated by commas
            // inside brackets. Two cells give [{...},{...}], and no cells give [].
            StringBuilder sb = new StringBuilder();
            sb.Append("[");

            foreach (var results in ocrResults)
            {
                foreach (var resultItem in results.OcrResult)
                {
                    sb.Append("{");
                    sb.AppendFormat(@"Title:""{0}"",Content:""{1}"",CellType:{2}", resultItem.Title, resultItem.Content, resultItem.CellType);
                    sb.Append("},");
                }
            }
            string result = sb.ToString();
            // Drops the comma left after the last cell; result and sb have the same length at this
            // point.
            if (result.EndsWith(","))
            {
                result = result.Substring(0, sb.Length - 1);
            }
            result += "]";
            return result;
        }

        /// <summary>
        /// Closes the window with an empty JArray; the argument is ignored.
        /// </summary>
        private void CloseForm(int obj)
        {
            this.CloseWindow(new JArray());
        }

        /// <summary>
        /// 获取识别结果集合
        /// </summary>
        /// <param name="billOcrResult">识别结果对象</param>
        /// <param name="nCells">识别到的区域数量</param>
        /// <param name="nModId">识别到的模板ID</param>
        private void GetRecogResult(BillOcrResult billOcrResult, int nCells, int nModId)
        {
            // nCells is the cell count from the engine; zero adds nothing.
            if (nCells == 0)
                return;

            int nNeedLen = 0;

            string strResult;

            string strCaption;

            int nCellType = 0;

            //遍历识别结果
            for (int i = 0; i < nCells; i++)
            {
                strResult = "";
                strCaption = "";
                // Each string is read in two calls. The first call, with a null buffer, reports
                // the needed length in nNeedLen, and the second fills a buffer of that size.
                billOcrEngine.GetFieldName(i, null, ref nNeedLen);

                char[] charFldName = new char[nNeedLen];
                charFldName.Initialize();
                billOcrEngine.GetFieldName(i, charFldName, ref nNeedLen);

                strCaption = new string(charFldName);



                // Reset before asking for the result length.
                nNeedLen = 0;

                billOcrEngine.GetRecognizeResult(i, null, ref nNeedLen);
                char[] charResult = new char[nNeedLen];
                charResult.Initialize();
                billOcrEngine.GetRecognizeResult(i, charResult, ref nNeedLen);

                strResult = new string(charResult);
                billOcrEngine.GetCellType(i, ref nCellType);


                // Cells with a blank caption are dropped.
                if (!string.IsNullOrWhiteSpace(strCaption))
                {
                    // For the WINTONE_VAT form, the '票据类型' cell is mapped: '1' becomes '普票' and
                    // any other value becomes '专票'.
                    if (nModId == WINTONE_VAT && strCaption == "票据类型")
                    {
                        if (strResult == "1")
                        {
                            strResult = "普票";
                        }
                        else
                        {
                            strResult = "专票";
                        }
                    }
                    // For cell type 23, the characters . • － - ／ / are removed, so '12-34/56'
                    // becomes '123456'.
                    if(nCellType == 23)
                    {
                        strResult = Regex.Replace(strResult, @"[.•－\-／/]", "");
                    }

                    // Content is trimmed of whitespace before it is stored.
                    OcrCell cell = new OcrCell()
                    {
                        Title = strCaption,
                        Content = strResult.Trim(),
                        CellType = nCellType
                    };
                    billOcrResult.OcrResult.Add(cell);
                }
            }
        }
        #endregion

        #region 扫描仪相关
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnInit_Click(object sender, KDWorkButtonClickEventArgs e)
        {
            try
            {
                // Catches exceptions that TryInitOcrEngine lets through and reports them the same
                // way as a failed init.
                TryInitOcrEngine();
            }
            catch (Exception ex)
            {
                ShowErrorMesage("扫描仪初始化异常", ex.Message);
                _lblInitResult.Text = "扫描仪初始化异常";
                _initErrorMsg = ex.Message;
            }
        }

        private void TryInitOcrEngine()
        {
            // Each call replaces the engine. It then reports the outcome in the label and keeps
            // any error text in _initErrorMsg.
            billOcrEngine = new BillOcrEngine();
            string errorInfo = "";
            var initResult = InitOcrEngine(out errorInfo);
            if (!initResult)
            {
                ShowErrorMesage("扫描仪初始化异常", errorInfo);
                _lblInitResult.Text = "扫描仪初始化异常";
                _initErrorMsg = errorInfo;
            }
            else
            {
                _lblInitResult.Text = "扫描仪连接正常";
            }
        }

        /// <summary>
        /// 初始化OCR引擎，加载模版
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        private bool InitOcrEngine(out string errorInfo)
        {
            // Order matters here. InitForm with the license user id must succeed before templates
            // are loaded, and the scanner signature is checked last. The engine turns a nonzero
            // init code into text.
            errorInfo = "";
            int initResult = billOcrEngine.InitForm(GetLicense());
            if (initResult != 0)
            {
                errorInfo = billOcrEngine.GetErroInformation(initResult);
                return false;
            }
            LoadTemplates();
            //验证扫描仪合法性
            _verifySigned = VerifySigned(out _verifyMsg);
            // The result is also stored in _verifySigned, which the scan button checks before
            // every scan.
            if (!_verifySigned)
            {
                errorInfo = _verifyMsg;
                return false;
            }
            return true;
        }


        /// <summary>
        /// 验证合法性
        /// </summary>
        /// <returns></returns>
        private bool VerifySigned(out string msg)
        {
            // Reads up to 16 characters of serial number from the engine and asks the service for
            // its signature. An empty signature means the scanner is not registered; otherwise the
            // signature is checked with the embedded public key.
            msg = string.Empty;
            string serialNumber = "";
            char[] bstrSerialNumber = new char[16];
            billOcrEngine.GetScannerSerialNumber(bstrSerialNumber);
            serialNumber = new string(bstrSerialNumber).Trim();
            var signed = _billOcrServiceProxy.GetScannerSign(serialNumber);
            if (string.IsNullOrWhiteSpace(signed))
            {
                msg = string.Format(ResManager.LoadKDString("扫描仪{0}未注册", "0025697000007540"), serialNumber);
                return false;
            }
            #region 验证合法性，扫描仪序列号后面数字
            var publicKey = _publicKey;
            using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
            {
                //设置非对称加密算法的 密钥 和相关信息。  
                provider.FromXmlString(publicKey);

                //获取需要验证的数据  
                UnicodeEncoding byteConverter = new UnicodeEncoding();
                // The signed data is the UTF-16 bytes of the trimmed serial. The signature arrives
                // as base64, and verification hashes with SHA-1.
                byte[] oriData = byteConverter.GetBytes(serialNumber);
                //对签名数据进行验证  
                byte[] signBuffer = Convert.FromBase64String(signed);
                bool result = provider.VerifyData(oriData, new SHA1CryptoServiceProvider(), signBuffer);
                if (!result)
                {
                    msg = string.Format(ResManager.LoadKDString("扫描仪{0}认证失败", "0025697000007533"), serialNumber);
                }
                return result;//验证结果  
            }
            #endregion
        }

        /// <summary>
        /// 加载识别模板
        /// </summary>
        private void LoadTemplates()
        {
            // Parses the combo value as 'id&fileName', with an optional third part holding the
            // cloud update time, and sets engine modes by id. It then refreshes the local template
            // file when it is missing or older and registers the form types with the engine.
            var modListTemp = new List<int>();
            var templateInfo = _cboOcrTemplate.Value.ToString().Split('&');

            if (templateInfo.Length < 2)
            {
                ShowErrorMesage(ResManager.LoadKDString("识别模板加载失败。", "0025697000007530"));
                return;
            }
            _templateId = Convert.ToInt64(templateInfo[0]);
            // Ids 4 and 5 turn on bank statement mode, and 11 turns on ERP bill mode; other ids
            // set neither.
            if (_templateId == 4 || _templateId == 5)
            {
                billOcrEngine.SetRecBankStateMent(true);
            }
            if (_templateId == 11)
            {
                billOcrEngine.SetERPBill(true);
            }
            _templateFileName = templateInfo[1];
            // With no third part, the cutoff is the current time, so an existing local file
            // written earlier is downloaded again.
            DateTime CloudUpdateTime = System.DateTime.Now;
            if (templateInfo.Length == 3)
            {
                CloudUpdateTime = Convert.ToDateTime(templateInfo[2]);
            }

            if (!string.IsNullOrWhiteSpace(_templateFileName))
            {
                // The local file name is the lowercased value with its first 37 characters
                // removed.
                _templateFileName = _templateFileName.ToLowerInvariant().Substring(37);
                //模版是否存在
                if (!File.Exists(TemplatePath + "\\" + _templateFileName))
                {
                    bool result = ReloadTemplateFile();
                    if (!result)
                    {
                        ShowErrorMesage("自定义识别模板加载失败，请手动覆盖此文件：" + TemplatePath + "\\" + _templateFileName, "");
                        return;
                    }
                }
                else
                {
                    //存在则比对修改时间
                    FileInfo locInfo = new FileInfo(TemplatePath + "\\" + _templateFileName);
                    // A local file older than the cloud update time is replaced from the service.
                    if (System.DateTime.Compare(locInfo.LastWriteTime, CloudUpdateTime) < 0)
                    {
                        bool result = ReloadTemplateFile();
                        if (!result)
                        {
                            ShowErrorMesage("自定义识别模板加载失败，请手动覆盖此文件：" + TemplatePath + "\\" + _templateFileName, "");
                            return;
                        }
                    }
                }


                // With a custom file, the form types become [WINTONE_USD, WINTONE_VAT], that is
                // [0, 3]; without one, only [3] is passed.
                modListTemp.Add(WINTONE_USD);
                //加上自定义模板
                int reload = billOcrEngine.LoadTemplate(TemplatePath + "\\" + _templateFileName);
                if (reload != 0)
                {
                    ShowErrorMesage(ResManager.LoadKDString("加载外置模板失败,错误信息:", "0025697000007535") + billOcrEngine.GetErroInformation(reload), "");
                    return;
                }

            }
            modListTemp.Add(WINTONE_VAT);
            var re = billOcrEngine.SetFormTypes(modListTemp.ToArray(), modListTemp.Count);
            if (re != 0)
            {
                ShowErrorMesage(ResManager.LoadKDString("加载模板失败,错误信息:", "0025697000007536") + billOcrEngine.GetErroInformation(re), "");
            }
        }

        private bool ReloadTemplateFile()
        {
            // Fetches up to three byte arrays for the template id. The template itself is written
            // under _templateFileName, and the optional companions are written with every 'mod' in
            // the name replaced by 'jpg' and 'dat', so 'a.mod' gives 'a.jpg' and 'a.dat'. Returns
            // false and writes nothing when the template bytes are null or empty.
            var loadTempResult = _billOcrServiceProxy.LoadTemplateFileById(_templateId);
            if (loadTempResult.Item1 != null && loadTempResult.Item1.Length > 0)
            {
                File.WriteAllBytes(TemplatePath + "\\" + _templateFileName, loadTempResult.Item1);
                if (loadTempResult.Item2 != null && loadTempResult.Item2.Length > 0)
                {
                    File.WriteAllBytes(TemplatePath + "\\" + _templateFileName.Replace("mod", "jpg"), loadTempResult.Item2);
                }
                if (loadTempResult.Item3 != null && loadTempResult.Item3.Length > 0)
                {
                    File.WriteAllBytes(TemplatePath + "\\" + _templateFileName.Replace("mod", "dat"), loadTempResult.Item3);
                }
                return true;
            }
            return false;

        }


        #endregion

        #region UIThread
        /// <summary>
        /// 异步显示错误信息
        /// </summary>
        private void ShowErrorMesage(string errormsg, string moremsg = "")
        {
            // With a form proxy, the message is posted to its UI thread through BeginInvoke, so
            // worker threads can call this method. Otherwise a message box is shown directly.
            if (FormProxy != null)
            {
                FormProxy.BeginInvoke(new Action(() =>
                    FormProxy.ShowErrMsgStr(errormsg, moremsg)));
                return;

            }
            KDMessageBox.Show(errormsg, null, null,
                KDMesType.BadMessage, KDMesButtons.OK, moremsg);
        }
        delegate void BeginActionHandel();
        #endregion

        #region 日志
        /// <summary>
        /// 日志
        /// </summary>
        /// <param name="message"></param>
        /// <param name="path">相对识别程序 路径</param>
        /// <param name="fileName">日志文件名，默认KDSLogger.txt</param>
        void Logger(string message, string path = "", string fileName = "")
        {
            // Appends one '[time]message' line to BaseDirectory\path\fileName, creating the folder
            // if needed, with KDSLogger.txt as the default name. Errors inside the write are
            // swallowed.
            var currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            message = "[" + DateTime.Now.ToString() + "]" + message;
            StreamWriter writer = null;
            try
            {
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    fileName = "KDSLogger.txt";
                }
                if (!Directory.Exists(string.Format(@"{0}\{1}", currentDirectory, path)))
                {
                    Directory.CreateDirectory(string.Format(@"{0}\{1}", currentDirectory, path));
                }
                writer = File.AppendText(string.Format(@"{0}\{1}\{2}", currentDirectory, path, fileName));
                writer.WriteLine(message);
                writer.Flush();
                writer.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// 识别结果输出日志
        /// </summary>
        /// <param name="ocrResult"></param>
        private void LogOcrResult(string ocrResult)
        {
            // One log file per day, named OcrResult followed by the yyyyMMdd date, in the
            // OcrResult folder.
            Logger(ocrResult, "OcrResult", string.Format("OcrResult{0}.log", DateTime.Now.ToString("yyyyMMdd")));
        }

        #endregion

    }
}
