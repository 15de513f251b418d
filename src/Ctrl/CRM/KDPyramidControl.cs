/*
 * Renders a JSON array of levels as a stacked pyramid on a Canvas, with a count label and a level
 * label per record. It raises PyramidClick with the record's FLevel when a slice is clicked.
 * Assigning Value calls Draw, which divides a fixed 50-unit scale by the record count. Draw stacks
 * each record as two mirrored polygons meeting at x = 200, a translucent left half and an opaque
 * right half. After each record Draw advances running coordinates, so the next slice starts where
 * the previous one ended, while GetColor cycles a ten-entry palette by position.
 */
using System;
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
    public class KDPyramidControl : Canvas
    {
        public event EventHandler<PyramidEvenrArg> PyramidClick;
        private JArray _value = null;

        /// <summary>
        /// 数据数组
        /// </summary>
        public JArray Value
        {
            get { return _value; }
            set
            {
                // Compared by reference: assigning the same instance again does not redraw, and
                // null leaves the current drawing in place.
                if (_value != value && value != null)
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
            // Running coordinates that change after every drawn record: the Top* and Left* values
            // trace the outer edges of the left and right halves, and Right* the axis rules.
            double TopX = 200;      //图形顶点X坐标
            double TopOffsetX = 200;
            double TopY = 10;
            double TopOffsetY = 10;
            double LeftX = 200;
            double LeftY = 10;
            double RightX = 220;    //横坐标轴的起点X坐标
            double RightY = 30;     //横坐标轴的Y坐标
            double Right2X = 360;   //横坐标轴的结束点X坐标
            double TxtX = 400;
            double TxtY = 30;

            double Count = 0;
            #endregion 定义数据

            if (jArray.Count > 0)
            {
                // Scale unit per record, which keeps the stack about the same size for any count:
                // 5 records give 10, 2 give 25; an empty array leaves 0 and the loop draws
                // nothing.
                Count = 50d / jArray.Count;
            }
            Polygon p = null;
            this.Children.Clear();

            
            foreach (var item in jArray)
            {
                //创建画刷
                System.Windows.Media.Color color = this.GetColor(jArray.IndexOf(item));

                
                JObject jObj = item as JObject;
                if (jObj != null)
                {
                    #region 绘制主体

                    #region 绘制正面
                    p = new Polygon();
                    Point point = new Point(TopOffsetX, TopY);

                    p.Points.Add(point);
                    // Left half with 5 records (Count 10), first item: (200,10), (170,60),
                    // (200,70), (200,10). The outer edge moves 3 out and 5 down per unit, and the
                    // centre bottom drops one extra unit per index, so lower slices are taller.
                    point = new Point((TopOffsetX - (3 * Count)), (TopY + (5 * Count)));
                    p.Points.Add(point);

                    point = new Point(TopX, (TopY + (6 * Count) + (jArray.IndexOf(item) * Count)));
                    p.Points.Add(point);

                    point = new Point(TopX, TopOffsetY);
                    p.Points.Add(point);

                    // The left half is drawn at alpha 150 beside the opaque right half, so the two
                    // sides are shaded differently.
                    p.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(150, color.R, color.G, color.B));
                    p.Stroke = new SolidColorBrush(Colors.White);
                    p.MouseLeftButtonUp += new MouseButtonEventHandler(polygon_MouseLeftButtonUp);
                    p.Tag = JsonUtils.GetValue<string>(jObj, "FLevel", "");
                    this.Children.Add(p);
                    #endregion 绘制正面

                    #region 绘制背面
                    p = new Polygon();
                    point = new Point(LeftX, TopY);
                    p.Points.Add(point);
                    // Mirror of the left half: for the first item (200,10), (230,60), (200,70),
                    // (200,10).
                    point = new Point((LeftX + (3 * Count)), (LeftY + (5 * Count)));
                    p.Points.Add(point);

                    point = new Point(TopX, (LeftY + (6 * Count) + (jArray.IndexOf(item) * Count)));
                    p.Points.Add(point);

                    point = new Point(TopX, TopOffsetY);
                    p.Points.Add(point);

                    p.Fill = new SolidColorBrush(color);
                    p.Stroke = new SolidColorBrush(Colors.White);
                    p.MouseLeftButtonUp += new MouseButtonEventHandler(polygon_MouseLeftButtonUp);
                    p.Tag = JsonUtils.GetValue<string>(jObj, "FLevel", "");
                    this.Children.Add(p);
                    #endregion 绘制背面

                    #endregion 绘制主体

                    #region 获取下一个绘制图形前，需修改的数据
                    // The next slice starts at this slice's outer corners and centre bottom; in
                    // the example TopOffsetY becomes 70, TopOffsetX 170, TopY and LeftY 60, and
                    // LeftX 230.
                    TopOffsetY = TopY + (6 * Count) + (jArray.IndexOf(item) * Count);
                    TopOffsetX = TopOffsetX - (3 * Count);
                    TopY += (5 * Count);
                    LeftX += (3 * Count);
                    LeftY += (5 * Count);

                    #endregion 获取下一个绘制图形前，需修改的数据

                    #region 绘制坐标轴和标尺
                    //横坐标轴
                    Line line = new Line();
                    // Horizontal rule from RightX out to x 360 at RightY, which starts at 30 and
                    // moves 3 right and 5 down per unit for each record.
                    line.X1 = RightX;
                    line.Y1 = RightY;
                    line.X2 = Right2X;
                    line.Y2 = RightY;
                    line.StrokeThickness = 0.5;
                    line.Stroke = new SolidColorBrush(Colors.Black);
                    this.Children.Add(line);

                    //横坐标轴值
                    TextBlock textblock = new TextBlock();
                    textblock.Text = JsonUtils.GetValue<string>(jObj, "FCount", "");
                    // The FCount label sits midway across the left half's latest width, one unit
                    // above the new TopY; with the example values, left is 200 - 15 = 185 and top
                    // is 60 - 10 = 50.
                    textblock.Margin = new Thickness(TopX - ((TopX - TopOffsetX) / 2), TopY - Count, TopX - ((TopX - TopOffsetX) / 2) + 12, TopY - Count + 12);
                    textblock.FontFamily = new FontFamily("Fontin-Sans, Arial");
                    textblock.FontSize = 12;
                    this.Children.Add(textblock);

                    //横坐标轴描述
                    textblock = new TextBlock();
                    textblock.Text = JsonUtils.GetValue<string>(jObj, "FLevel", "");
                    // The FLevel label sits at a fixed x of 400, level with this record's rule.
                    textblock.Margin = new Thickness(TxtX, RightY, TxtX + 12, RightY + 12);
                    textblock.FontFamily = new FontFamily("Fontin-Sans, Arial");
                    textblock.FontSize = 12;
                    this.Children.Add(textblock);

                    RightX += (3 * Count);
                    RightY += (5 * Count);
                    TxtY += (6 * Count);
                    #endregion 绘制坐标轴和标尺
                }
            }

        }

        

        /// <summary>
        /// 根据每条记录的顺序，获取该记录的颜色
        /// </summary>
        /// <param name="i">记录顺序</param>
        /// <returns></returns>
        public System.Windows.Media.Color GetColor(int i)
        {

            // The index wraps modulo 10; a negative index falls through to the default colour.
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
            // Reads "#rrggbb" hex pairs at positions 1, 3 and 5, fully opaque; other formats make
            // Substring or Convert.ToByte throw.
            byte r = Convert.ToByte(color.Substring(1, 2), 16);
            byte g = Convert.ToByte(color.Substring(3, 2), 16);
            byte b = Convert.ToByte(color.Substring(5, 2), 16);
            return System.Windows.Media.Color.FromArgb(255, r, g, b);

        }

        private void polygon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Without subscribers the click does nothing.
            if (PyramidClick != null)
            {
                // Both halves of a slice carry the same FLevel tag, so either one reports the same
                // level.
                Polygon polygon = (System.Windows.Shapes.Polygon)sender;

                PyramidEvenrArg args = new PyramidEvenrArg();
                args.Add("FLevel", (string)polygon.Tag);

                PyramidClick(sender, args);
            }
        }
    }

    public class PyramidEvenrArg : EventArgs
    {
        /// <summary>
        /// JObject.Add throws if the same key is added twice.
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
