/*
 * One selectable choice of a setup option: an internal name, the text shown to users, and the
 * integer written into the setup data when this choice is selected. Each setter raises
 * PropertyChanged only on a real change, the same pattern SetupOption uses.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    /// <summary>
    /// The class represents the Internal Setup Option Definition. 
    /// </summary>
    public class SetupOptionItem : INotifyPropertyChanged
    {
        private String m_name;
        private String m_displayName;
        private Int32 m_value;

        /// <summary>
        /// Both strings start empty and Value starts at 0, so a new item never exposes null to
        /// bindings.
        /// </summary>
        public SetupOptionItem ()
        {
            //// plcal holder,一定均要給不為null值
            m_name          = String.Empty;
            m_displayName   = String.Empty;
            m_value         = 0;
        }


        /// <summary>
        /// the unique identify for querying target information.
        /// </summary>
        public String Name
        {
            get
            {
                return this.m_name;
            }

            set
            {
                // Compared by value; reassigning equal text raises no event.
                if (m_name != value)
                {
                    m_name = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// DisplayName
        /// </summary>
        public String DisplayName
        {
            // Kept apart from Name, so the shown text can change without changing the key used for
            // lookups.
            get
            {
                return this.m_displayName;
            }

            set
            {
                if (m_displayName != value)
                {
                    m_displayName = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// EFI variable value
        /// </summary>
        public Int32 Value
        {
            get
            {
                return this.m_value;
            }

            set
            {
                // Setting the same number again, for example 0 on a new item, raises no event.
                if (m_value != value)
                {
                    m_value = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// 實做 INotifyPropertyChanged 中唯一的 PropertyChanged事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 自訂 PropertyChanged 事件發生時要被執行的方法
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyPropertyChanged([CallerMemberName]String propertyName = "")
        {
            //// 不確定是否有目標對象，因此進行測試
            if (PropertyChanged != null)
            {
                //// 強制呼叫指定屬性
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
