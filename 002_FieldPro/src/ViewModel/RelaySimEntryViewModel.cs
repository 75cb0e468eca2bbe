/*
 * Each instance is one selectable relay-simulation entry with a fixed label and index. Selection
 * is kept in RelaySimSelected, and the static SelectSimEntry sets it across a whole list at once.
 * The entry's command only sends its index on the default messenger and does not change the
 * selection itself. Sorting is by label in descending order, and equality looks at the index
 * alone.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using FieldPro.Misc;

namespace FieldPro.ViewModel
{
    public class RelaySimEntryViewModel : ViewModelBase,IComparable<RelaySimEntryViewModel>, IEquatable<RelaySimEntryViewModel>
    {
        private bool _relaySimSelected;
        public string Label { get; }
        public int Index { get;  }

        public RelaySimEntryViewModel(string label, int index)
        {
            Label = label;
            Index = index;
        }

        public bool RelaySimSelected
        {
            get { return _relaySimSelected; }
            set
            {
                Set(() => RelaySimSelected, ref _relaySimSelected, value);
            }
        }

        public System.Windows.Input.ICommand RelaySimChangeCommand
        {
            get
            {
                // A new RelayCommand is created on every read of this property, and each one sends
                // the Index captured from this entry.
                return new RelayCommand(() => Messenger.Default.Send(new SetRelaySimMessage(Index)));
            }
        }
        
        public int CompareTo(RelaySimEntryViewModel obj)
        {
            // The operands are swapped, so sorting gives descending order: "B" sorts before "A".
            return obj.Label.CompareTo(this.Label);
        }

        public static void SelectSimEntry(List<RelaySimEntryViewModel> simList,int index)
        {
            // The flag is set on every entry. An index that matches nothing clears them all, and
            // entries that share the same index all end up selected.
            foreach (RelaySimEntryViewModel en in simList)
            {
                en.RelaySimSelected = en.Index.Equals(index);
            }
        }

        public bool Equals(RelaySimEntryViewModel other)
        {
            // Label takes no part in equality, so two entries with different labels but the same
            // Index count as equal.
            if (this.Index == other.Index) return true;
            return false;
        }
    }

}
