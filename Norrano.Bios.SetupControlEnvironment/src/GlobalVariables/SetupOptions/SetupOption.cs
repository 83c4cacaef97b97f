/*
 * Holds one setup question as built by GetVariableConfig: its name, the offset and byte length of
 * its field in the stored setup data, whether it may be changed, which choice is selected and the
 * collection of choices. Every property setter raises PropertyChanged only when the value really
 * changes, so data-bound views refresh without repeated events.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    public class SetupOption : INotifyPropertyChanged
    {
        private String                  m_name;
        private UInt32                  m_variableOffset;
        private UInt32                  m_variableLength;
        private Boolean                 m_isReadOnly;
        /// <summary>
        /// Index into m_options, not the stored value itself; the value to write comes from the
        /// chosen item.
        /// </summary>
        private Int32                   m_selectedIndex4Option;
        private SetupOptionItemCollection   m_options;


        /// <summary>
        /// Starts with length 0, but GetVariableConfig sets it to 1 right away, so a generated
        /// option never keeps this 0.
        /// </summary>
        public SetupOption()
        {
            //// plcal holder,一定均要給不為null值
            m_name                  = String.Empty;
            m_variableOffset        = 0;
            m_variableLength        = 0;
            m_isReadOnly            = false;
            m_selectedIndex4Option  = 0;
            // Each instance gets its own empty collection, so the generator and bindings never see
            // null Options.
            m_options               = new SetupOptionItemCollection();
        }


        /// <summary>
        /// setup question
        /// </summary>
        public String Name
        {
            get
            {
                return this.m_name;
            }


            set
            {
                // String comparison is by value, so setting the same text again raises no event.
                if (m_name != value)
                {
                    // The name is passed explicitly; inside a setter, CallerMemberName would
                    // supply the same text.
                    m_name = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("Name");
                }
            }            
        }


        /// <summary>
        /// EFI Variable data offset
        /// </summary>
        public UInt32 VariableOffset
        {
            get
            {
                return this.m_variableOffset;
            }


            set
            {
                if (m_variableOffset != value)
                {
                    m_variableOffset = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("VariableOffset");
                }
            }
        }


        /// <summary>
        /// EFI Variable data field length
        /// </summary>
        public UInt32 VariableLength
        {
            get
            {
                return this.m_variableLength;
            }


            set
            {
                if (m_variableLength != value)
                {
                    m_variableLength = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("VariableLength");
                }
            }
        }


        /// <summary>
        /// the status of setup variable whether or not read-only
        /// </summary>
        public Boolean IsReadOnly
        {
            get
            {
                return this.m_isReadOnly;
            }


            // GetVariableConfig sets this when no choices exist or the lookup fails. Setting it
            // back to false does not restore a real offset or length.
            set
            {
                if (m_isReadOnly != value)
                {
                    m_isReadOnly = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("IsReadOnly");
                }
            }
        }


        /// <summary>
        /// the index of Options collection
        /// </summary>
        public Int32 SelectedIdex4Option
        {
            get
            {
                return this.m_selectedIndex4Option;
            }


            // Not checked against Options.Count: any Int32, including a negative one, is accepted,
            // and index 0 on an empty collection points at nothing.
            set
            {
                if (m_selectedIndex4Option != value)
                {
                    m_selectedIndex4Option = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("SelectedIdex4Option");
                }
            }
        }


        /// <summary>
        /// a collection of available data and text
        /// </summary>
        public SetupOptionItemCollection Options
        {
            get
            {
                return this.m_options;
            }


            set
            {
                // Compares references, so assigning a new collection with equal items still
                // notifies. Adding or removing items in the current collection raises nothing
                // here.
                if (m_options != value)
                {
                    m_options = value;
                    //// 呼叫多載的 NotifyPropertyChanged 並指定屬性名稱字串
                    NotifyPropertyChanged("Options");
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
