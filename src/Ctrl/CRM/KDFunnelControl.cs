/*
 * Renders a JSON array of records as a stacked funnel on a Canvas, and raises FunnelClick with the
 * record's FKey when a band is clicked. Assigning Value triggers Draw, which first sums the FValue
 * fields. It then draws a top ellipse, one curved band per record, and a colour swatch and text
 * legend to the right. Each band's height is proportional to its share of the total, and its sides
 * step inward. Colours come from GetColor, which cycles a ten-entry palette by record position,
 * and each band's Tag holds the FKey that path_MouseLeftButtonUp packs into a FunnelEvenrArg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Newtonsoft.Json.Linq;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.CRM
{
    public class KDFunnelControl : Canvas
    {
        public event EventHandler<FunnelEvenrArg> FunnelClick;
        /// <summary>
        /// Last array assigned; the setter compares by reference, so assigning the same JArray
        /// instance again does not redraw.
        /// </summary>
        private JArray _value;

        public JArray Value
        {
            get { return _value; }
            set 
            {
                // Only a different, non-null instance is drawn; assigning null stores null but
                // leaves the previous drawing on the canvas.
                if (_value != value&&value!=null)
                {
                    Draw(value);
                }
                _value = value; 
            }
        }

        public virtual void Release()
        {

        }

        private void Draw(JArray jArray)
        {

            #region 定义数据
            // An empty array clears the canvas and draws nothing; the setter never passes null
            // here.
            if (jArray == null||jArray.Count==0) {
                this.Children.Clear();
                return;
            }
            double Count = jArray.Count;        //数据记录数
            double X0 = 40;                     //开始绘制点的X Offset坐标
            double Y0 = 10;                     //开始绘制点的Y Offset坐标

            double Ai = 200;                    //矩形正面宽度
            double Bi = Ai;                     //矩形反面宽度
            double Ci = 300;                    //矩形正面高度
            // Vertical space shared by all bands, shrinking by 10 per record: with 3 records it is
            // 300 - 30 - 40 = 230.
            double Di =  Ci - 10 * Count - X0;       //矩形反面高度

            double Ka = 5;                      //椭圆正面高度
            double Kb = 10;                     //椭圆反面高度
 
            //计算左右相差数
            double Za = (Ai - Ka * Count)/Count;                     //正面左右相差

            double Li = 20;                     //绘制记录说明信息
            #endregion

            SolidColorBrush wBrush = new SolidColorBrush(Colors.White);


            #region 获取数据值
            // Running sum used to turn each FValue into a proportional band height.
            double TotalValue = 0;

            JObject jObj;
            List<string> FKeyList = new List<string>();
            List<string> FNameList = new List<string>();
            List<double> FvalueList = new List<double>();
            // Entries that are not JSON objects are not added to the lists.
            for (int i = 0; i < jArray.Count; i++)
            {
                jObj = jArray[i] as JObject;
                if (jObj != null)
                {
                    string FKey = JsonUtils.GetValue<string>(jObj, "FKey", "");
                    string FName = JsonUtils.GetValue<string>(jObj, "FName", "");
                    double FValue = JsonUtils.GetValue<double>(jObj, "FValue", 0);

                    TotalValue = TotalValue + FValue;

                    FKeyList.Add(FKey);
                    FNameList.Add(FName);
                    FvalueList.Add(FValue);
                }
            }
            #endregion 获取数据值
            #region 绘制顶部椭圆
            //创建画刷
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = this.GetColor(0);
            // The previous drawing is removed only after the data has been read, so the children
            // below are the whole new chart.
            this.Children.Clear(); //清空

            Path path = new Path();
            path.Stroke = wBrush;
            path.StrokeThickness = 0;
            path.Fill = brush;

            EllipseGeometry ellipseGeometry = new EllipseGeometry();
            // Top rim: an ellipse as wide as the first band (Ai), spanning y 10 to 30 with the
            // initial offsets.
            ellipseGeometry.Center = new Point(Ai / 2 + X0, Kb + Y0);//椭圆的中心ka
            ellipseGeometry.RadiusX = Ai / 2;
            ellipseGeometry.RadiusY = Kb;
            path.Data = ellipseGeometry;
            this.Children.Add(path);


            // The first band starts at y 25, inside the lower half of the rim ellipse, so the two
            // overlap.
            Y0 = 20 + Ka;
            #endregion 绘制顶部椭圆
            #region 绘制漏斗图主体
            StringToPathGeometryConverter convert = new StringToPathGeometryConverter();
            PathGeometry pg = new PathGeometry();
            RectangleGeometry rg = new RectangleGeometry();
            StringBuilder d = new StringBuilder();

            for (int i = 0; i < Count; i++)
            {
                //创建画刷
                SolidColorBrush sb = new SolidColorBrush();
                sb.Color = this.GetColor(i);

                //计算漏斗的高度和顶部缩小宽度
                double height = 0;
                double inset = 0;
                // A zero-valued record gets a fixed thin band (height 10, inset 2) instead of a
                // proportional one.
                if (FvalueList[i] == 0)
                {
                    height = 10;
                    inset = 2;
                }
                else
                {
                    // Height is the record's share of Di plus a 10-unit minimum, and inset grows
                    // with height; e.g. Di 230 and FValue 10 of total 100 give height 23 + 10 = 33
                    // and inset round(33 / 230 * 300 * 0.4 / 2) = 9, so the band narrows by 18.
                    height = Convert.ToInt32((Di * FvalueList[i] / TotalValue)) + 10;
                    inset = Convert.ToInt32(height / Di * Ci * (0.4) / 2);
                }

                d = new StringBuilder();
                // Path markup: start at the top-left corner and curve across to the top-right with
                // control points Kb below, which forms the front edge. Go straight down and inward
                // to the bottom-right, curve back to the bottom-left the same way, then close with
                // a straight line to the start.
                d.Append("M" + X0 + "," + Y0);
                d.Append("C" + X0 + "," + (Y0 + Kb) + " "
                                    + (X0 + Ai) + "," + (Y0 + Kb) + " "
                                    + (X0 + Ai) + "," + Y0);
                d.Append("L" + (X0 + Ai - inset) + "," + (Y0 + height));
                d.Append("C" + (X0 + Ai - inset) + "," + (Y0 + height + Kb) + " "
                                    + (X0 + inset) + "," + (Y0 + height + Kb) + " "
                                    + (X0 + inset) + "," + (Y0 + height));
                d.Append("Z");


                pg = convert.Convert(d.ToString());

                path = new Path();
                path.Stroke = wBrush;
                path.StrokeThickness = 0;
                path.Fill = sb;
                path.Data = pg;
                // Only the band gets the click handler and the FKey tag; the legend swatch and
                // text are not clickable.
                path.MouseLeftButtonUp += new MouseButtonEventHandler(path_MouseLeftButtonUp);
                path.Tag = FKeyList[i];
                this.Children.Add(path);


                #region 绘制记录说明
                path = new Path();
                path.Stroke = wBrush;
                path.StrokeThickness = 0;
                path.Fill = sb;
                rg = new RectangleGeometry();
                // The legend column is anchored to Bi, the initial width, so it stays in place
                // while Ai shrinks; each row moves down 20 through Li.
                rg.Rect = new Rect(Bi + 90, Li - 5, 15, 12);
                path.Data = rg;
                this.Children.Add(path);

                TextBlock txBlock = new TextBlock();
                txBlock.Text = (i + 1) + "、" + FNameList[i]+"--"+FvalueList[i];
                txBlock.Margin = new Thickness(Bi + 120, Li - 5, Bi + 120 + 12, Li + 12);
                txBlock.FontFamily = new FontFamily("Fontin-Sans, Arial");
                txBlock.FontSize = 12;
                this.Children.Add(txBlock);
                Li = Li + 20;
                #endregion 绘制记录说明
                // The next band's top takes this band's bottom width and x, with a 2-unit gap;
                // continuing the example, Ai 200 becomes 182, X0 40 becomes 49 and Y0 25 becomes
                // 60.
                Ai = Ai - inset * 2;    //计算第二个图形底部宽度
                Y0 = Y0 + height + 2;
                X0 = X0 + inset;
            }
            #endregion 绘制漏斗图主体
        }

        private void path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the click is ignored and no event args are built.
            if (FunnelClick != null)
            {
                // The sender is one of the band paths, whose Tag Draw set to the record's FKey
                // string.
                Path path = (System.Windows.Shapes.Path)sender;

                FunnelEvenrArg FEA = new FunnelEvenrArg();
                FEA.Add("FKey", (string)path.Tag);

                FunnelClick(sender, FEA);
            }

        }



        /// <summary>
        /// 根据每条记录的顺序，获取该记录的颜色
        /// </summary>
        /// <param name="i">记录顺序</param>
        /// <returns></returns>
        public System.Windows.Media.Color GetColor(int i)
        {

            // The index wraps modulo 10, so records 0 and 10 share a colour; the default only
            // applies to a negative index, whose remainder is negative.
            int j = i % 10;

            string color = "#ffa449";

            switch (j)
            {
                case 0:
                    color = "#ffa449";
                    break;
                case 1:
                    color = "#ffe644";
                    break;
                case 2:
                    color = "#7acd65";
                    break;
                case 3:
                    color = "#4da8fb";
                    break;
                case 4:
                    color = "#ae6efe";
                    break;
                case 5:
                    color = "#ff5a49";
                    break;
                case 6:
                    color = "#f5f76e";
                    break;
                case 7:
                    color = "#33a27c";
                    break;
                case 8:
                    color = "#4e72f4";
                    break;
                case 9:
                    color = "#7c6df3";
                    break;
            }

            return this.GetColor(color);
        }

        /// <summary>
        /// 返回相关色值
        /// </summary>
        /// <param name="color">色值</param>
        /// <returns></returns>
        private System.Windows.Media.Color GetColor(string color)
        {
            // Expects "#rrggbb": hex pairs at positions 1, 3 and 5, fully opaque; a shorter or
            // non-hex string makes Substring or Convert.ToByte throw.
            byte r = Convert.ToByte(color.Substring(1, 2), 16);
            byte g = Convert.ToByte(color.Substring(3, 2), 16);
            byte b = Convert.ToByte(color.Substring(5, 2), 16);
            return System.Windows.Media.Color.FromArgb(255, r, g, b);

        }
    }

    public class FunnelEvenrArg : EventArgs
    {
        /// <summary>
        /// Collects key/value pairs for the click; JObject.Add throws if the same key is added
        /// twice.
        /// </summary>
        JObject jObj = new JObject();
        public void Add(string key, string value)
        {
            jObj.Add(key, value);
        }

        public override string ToString()
        {
            return JsonUtils.ToJsonString(jObj);
        }
    }
}
