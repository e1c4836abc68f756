/*
 * Backs the keywords section by exposing the keyword DataTable of LM63 for binding. Its add
 * commands append rows through LM63.Keywords.Add, using either a menu item's header or the
 * placeholder name "_" as the keyword, always with an empty value. Removal is split in two:
 * RemoveCommand only publishes a parameterless event on a static aggregator, and
 * RemoveDataTableRow deletes a row by index for whoever handles that event.
 */
using IESNA;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Data;
using System.Windows.Controls;

namespace Aglaia.ViewModels
{
    // キーワードセクション
    public class KeywordsSectionViewModel: BindableBase
    {
        public LM63 LM63 { get; private set; }
        public DataTable DataTable { get; private set; }

        public DelegateCommand<MenuItem> AddKeywordCommand { get; }

        public DelegateCommand AddUserDefineCommand { get; }

        public DelegateCommand RemoveCommand { get; }

        public KeywordsSectionViewModel(LM63 lm63)
        {
            LM63 = lm63;
            DataTable = LM63.Keywords.DataTable;
            AddKeywordCommand = new DelegateCommand<MenuItem>(AddKeywordCommandExecute);
            AddUserDefineCommand = new DelegateCommand(AddUserDefineCommandExecute);
            RemoveCommand = new DelegateCommand(RemoveCommandExecute);
        }

        // キーワードを削除するコマンド
        private void RemoveCommandExecute()
        {
            // RemoveKeywordCommandMessageイベントを発行する
            RemoveKeywordCommandMessage.Instance.GetEvent<PubSubEvent>().Publish();
        }

        public void RemoveDataTableRow(int index)
        {
            // A negative index such as -1 is ignored; indexes beyond the last row are not checked
            // here and make RemoveAt throw.
            if (index < 0)
            {
                return;
            }
            else
            {
                DataTable.Rows.RemoveAt(index);
            }
        }

        // ユーザ指定キーワードを追加するコマンド
        private void AddUserDefineCommandExecute()
        {
            LM63.Keywords.Add("_", string.Empty);
        }

        // キーワードを追加するコマンド
        private void AddKeywordCommandExecute(MenuItem menuItem)
        {
            if (menuItem is null)
            {
                return;
            }

            // The header is cast directly, so it must be a string; a null menu item has already
            // returned above.
            LM63.Keywords.Add((string)menuItem.Header, string.Empty);
        }
    }

    // キーワードを削除するコマンドのイベントを管理するクラス
    public class RemoveKeywordCommandMessage : EventAggregator
    {
        /// <summary>
        /// A static singleton aggregator created here rather than injected, so the publisher and
        /// the subscriber must both go through Instance.
        /// </summary>
        static RemoveKeywordCommandMessage _Instance = new RemoveKeywordCommandMessage();
        public static RemoveKeywordCommandMessage Instance => _Instance;
    }
}
