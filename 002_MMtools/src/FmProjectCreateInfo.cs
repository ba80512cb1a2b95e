using System;
using System.Windows.Forms;
using ObjectPersistenceLib;

namespace MMtools {
    /// <summary>
    /// Serializable lets the runtime serializer write out the private fields, all of which are
    /// strings or bools.
    /// </summary>
    [Serializable]
    public class FmProjectCreateInfo : ObjectPersistence<FmProjectCreateInfo> {
        /// <summary>
        /// 获得或设置作者名称
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "tbxAuthor", ControlType = typeof(TextBox), PropertyName = "Text")]
        public string Author {
            get { return author; }
            set { author = value; }
        }
        /// <summary>
        /// Unlike the location, language and resolution fields, the four text fields have no
        /// initializer and stay null until set.
        /// </summary>
        private string author;
        /// <summary>
        /// 获得或设置制作人名称
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "tbxMaker", ControlType = typeof(TextBox), PropertyName = "Text")]
        public string Maker {
            get { return maker; }
            set { maker = value; }
        }
        private string maker;
        /// <summary>
        /// 获得或设置漫画发行社
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "tbxPublisher", ControlType = typeof(TextBox), PropertyName = "Text")]
        public string Publisher {
            get { return publisher; }
            set { publisher = value; }
        }
        private string publisher;
        /// <summary>
        /// 获得或设置版权信息
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "tbxCopyright", ControlType = typeof(TextBox), PropertyName = "Text")]
        public string Copyright {
            get { return copyright; }
            set { copyright = value; }
        }
        private string copyright;
        /// <summary>
        /// 获得或设置项目保存路径
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "cbbProjectLocation", ControlType = typeof(ComboBox), PropertyName = "Text")]
        public string ProjectLocation {
            get { return projectLocation; }
            set { projectLocation = value; }
        }
        /// <summary>
        /// Defaults to an MMTool folder under the user's documents folder; if that folder is
        /// D:\Docs, the default is D:\Docs\MMTool.
        /// </summary>
        private string projectLocation = (Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MMTool");
        /// <summary>
        /// 获得或设置语言
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "cbbLanguage", ControlType = typeof(ComboBox), PropertyName = "SelectedItem")]
        public string Language {
            get { return language; }
            set { language = value; }
        }
        /// <summary>
        /// Like Resolution, this is paired with its combo box's SelectedItem, while ProjectLocation
        /// is paired with the combo box's Text.
        /// </summary>
        private string language = "中文";
        /// <summary>
        /// 获得或设置分辨率
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "cbbResolution", ControlType = typeof(ComboBox), PropertyName = "SelectedItem")]
        public string Resolution {
            get { return resolution; }
            set { resolution = value; }
        }
        /// <summary>
        /// Kept as text in the form 480*640, two numbers joined by an asterisk, rather than as
        /// separate integers.
        /// </summary>
        private string resolution = "480*640";
        /// <summary>
        /// 获得或设置是否加密
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "cbxIsEncryption", ControlType = typeof(CheckBox), PropertyName = "Checked")]
        public bool IsEncryption {
            get { return isEncryption; }
            set { isEncryption = value; }
        }
        /// <summary>
        /// Both flags start false until set.
        /// </summary>
        private bool isEncryption;
        /// <summary>
        /// 获得或设置是否是原创漫画
        /// </summary>
        [Control2PropertyAttibutes(ControlName = "rbtnOriginalComic", ControlType = typeof(RadioButton), PropertyName = "Checked")]
        public bool IsOriginalComic {
            get { return isOriginalComic; }
            set { isOriginalComic = value; }
        }
        private bool isOriginalComic;
    }
}
