/*
 * Holds a set of result groups, each stored as both key and value so an equal group can be looked
 * up to find the instance already held. It mirrors that set into an observable collection that is
 * changed through a dispatcher. When a group is added, the class subscribes to its change and
 * delete events; the handlers drop groups from both stores and pass the events on through
 * StateChanged. Groups can be moved between level zero and level one by detaching them, removing
 * them, and re-adding them through AddGroupWordsIQ. A table of delegates keyed by level supplies
 * context-menu labels, commands and parameters. Per-run flags on each group can be reset, and
 * groups can then be released based on those flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows.Input;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    [DataContract]
    public class DataResult : IDisposable
    {
        /// <summary>
        /// Raised when Header is set, and again after any group event handled below, carrying the
        /// same operation object.
        /// </summary>
        public event IQ_ActionRequest StateChanged;

        #region Data Types
        public const string RESULT_CLEAR = "Clear";
        public const string RESULT_All = "All";
        public const string RESULT_NO_DATA = "NoData";
        public const string RESULT_MULTIPLE_SELECTION = "-1";

        public const int DATA_FIRST_LEVEL = 0;
        public const int DATA_SECOND_LEVEL = 1;
        public const int DATA_THIRD_LEVEL = 2;
        public const int DATA_FOURTH_LEVEL = 3;
        public const int DATA_FIFTH_LEVEL = 4;
        public const int DATA_INDEPENDENT = 99;
        #endregion

        #region Private Variables
        private string _stringHeader = string.Empty;
        /// <summary>
        /// Each group is stored as its own key and value, so indexing with an equal but different
        /// instance returns the instance already held.
        /// </summary>
        private Dictionary<GroupWordsIQ, GroupWordsIQ> _dictionaryResults = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
        // agora está sendo inicializado através da propriedade ResultComparisonGroups
        private Comparison<GroupWordsIQ> _resultComparisonGroups;
        /// <summary>
        /// Only read and written through FirstLoad; nothing else in this class uses it.
        /// </summary>
        private bool _boolFirstLoad = true;
        /// <summary>
        /// When true, groupWordsIQ_StateChanged drops a group from the results after a delete event
        /// leaves it with too few children.
        /// </summary>
        private bool _boolRemoveChildless;
        /// <summary>
        /// The child count below which a group is dropped. The default of 1 means only groups left
        /// with zero children are removed.
        /// </summary>
        private int _intRemoveResultChildrenCount = 1;
        private string _stringDataType = string.Empty;
        /// <summary>
        /// May be null from the constructor. AddGroupWordsIQ and Reset fall back to the current
        /// thread's dispatcher, but several other methods call Invoke on it without a null check.
        /// </summary>
        private Dispatcher _dispatcher;
        // windows properties
        private ObservableCollection<GroupWordsIQ> _resultsWatch;
        /// <summary>
        /// Kept so the next MenuOptionCommands call or Dispose can dispose the commands handed out
        /// before.
        /// </summary>
        private MenuCommand[] _menuOptionCommands;
        /// <summary>
        /// Each key is a menu level; the inner map goes from an option name to an array holding a
        /// call delegate, a check delegate and an optional label string. Key level + 100 holds
        /// per-level settings, such as a "ShowMenuDropDown" predicate.
        /// </summary>
        private Dictionary<int, Dictionary<string, object[]>> _dataDelegates = new Dictionary<int, Dictionary<string, object[]>>();
        #endregion

        #region construct
        /// <summary>
        /// Gui starts as true, so the observable collection is kept in step until a caller turns it
        /// off.
        /// </summary>
        public DataResult(string stringDataType, Dispatcher dispatcher)
        {
            this._dispatcher = dispatcher;
            _stringDataType = stringDataType;
            Gui = true;
        }
        #endregion construct

        #region properties
        public string DataType
        {
            get { return _stringDataType; }
        }
        /// <summary>
        /// When true, Reset does nothing and the stored groups survive.
        /// </summary>
        public bool IgnoreReset
        {
            get;
            set;
        }
        public int RemoveResultChildrenCount
        {
            set { _intRemoveResultChildrenCount = value; }
        }
        public bool FirstLoad
        {
            get
            {
                return _boolFirstLoad;
            }
            set
            {
                _boolFirstLoad = value;
            }
        }
        /// <summary>
        /// When false, the ResultsWatch methods return without touching the collection, and
        /// AddGroupWordsIQ skips the snapshot.
        /// </summary>
        public bool Gui
        {
            get;
            set;
        }
        public bool RemoveChildless
        {
            set { _boolRemoveChildless = value; }
        }
        /// <summary>
        /// Every set raises StateChanged with an Add operation, even when the value does not
        /// change.
        /// </summary>
        [DataMember]
        public string Header
        {
            get
            {
                return _stringHeader;
            }
            set
            {
                _stringHeader = value;

                if (StateChanged != null)
                {
                    StateChanged(this, new IQEventOperation(eOperation.Add, false));
                }
            }
        }
        /// <summary>
        /// Replacing the dictionary does not rebuild ResultsWatch if that collection has already
        /// been created.
        /// </summary>
        [DataMember]
        public Dictionary<GroupWordsIQ, GroupWordsIQ> Results
        {
            get { return _dictionaryResults; }
            set { _dictionaryResults = value; }
        }
        /// <summary>
        /// Built lazily from the stored results on first read. Until then, add, insert and remove
        /// calls still go through this getter, so the first call snapshots the dictionary before
        /// applying its change. AddGroupWordsIQ takes that snapshot before it stores a new group,
        /// so the group is listed once.
        /// </summary>
        public ObservableCollection<GroupWordsIQ> ResultsWatch
        {
            get
            {
                if (_resultsWatch == null)
                {
                    _resultsWatch = new ObservableCollection<GroupWordsIQ>(this.Results.Values);
                }
                return _resultsWatch;
            }
        }
        /// <summary>
        /// Invoked through the dispatcher, so the bound collection is changed on the dispatcher's
        /// thread.
        /// </summary>
        public void ResultsWatchAdd(GroupWordsIQ newItem)
        {
            if (!Gui)
            {
                return;
            }
            this.ResultsWatch.Add(newItem);
        }

        public void ResultsWatchInsert(int intIndex, GroupWordsIQ newItem)
        {
            if (!Gui)
            {
                return;
            }
            // An index at or past the end appends instead; for example, index 5 on a collection of
            // 3 adds the item at position 3.
            if (intIndex < this.ResultsWatch.Count)
            {
                this.ResultsWatch.Insert(intIndex, newItem);
            }
            else
            {
                this.ResultsWatch.Add(newItem);
            }
        }
        public void ResultsWatchRemove(GroupWordsIQ removeItem)
        {
            if (!Gui)
            {
                return;
            }
            this.ResultsWatch.Remove(removeItem);
        }
        public void ResultsWatchClear()
        {
            if (!Gui)
            {
                return;
            }
            ResultsWatch.Clear();
        }
        public Comparison<GroupWordsIQ> ResultComparisonGroups
        {
            set
            {
                _resultComparisonGroups = value;
            }
        }
        #endregion properties

        #region internals control
        /// <summary>
        /// Without a comparison, the list keeps the dictionary's enumeration order. List.Sort is
        /// not stable, so groups that compare equal may come out in any order.
        /// </summary>
        public List<GroupWordsIQ> GetSortedResults()
        {
            List<GroupWordsIQ> listGroupsSorted = new List<GroupWordsIQ>(_dictionaryResults.Keys);
            if (this._resultComparisonGroups != null)
            {
                listGroupsSorted.Sort(this._resultComparisonGroups);
            }
            return listGroupsSorted;
        }
        /// <summary>
        /// The ref parameter lets the caller's variable be swapped for the instance already stored.
        /// The returned group always has ExistsInCurrentResult set, whether it is new or existing.
        /// </summary>
        public GroupWordsIQ AddGroupWordsIQ(ref GroupWordsIQ groupWordsIQ)
        {
            GroupWordsIQ groupWordsIqReturn = null;
            // An equal group is already held. The incoming duplicate is disposed, and the caller's
            // variable is pointed at the stored one.
            if (_dictionaryResults.ContainsKey(groupWordsIQ))
            {
                groupWordsIqReturn = _dictionaryResults[groupWordsIQ];

                groupWordsIQ.Dispose();
                groupWordsIQ = null;

                groupWordsIQ = groupWordsIqReturn;
            }
            else
            {
                // New groups and their direct children are tied back to this result set. Deeper
                // descendants are not visited here.
                groupWordsIQ.DataResult = this;

                if (groupWordsIQ.Children != null && groupWordsIQ.Children.Count > 0)
                {
                    foreach (KeyValuePair<GroupWordsIQ, GroupWordsIQ> item in groupWordsIQ.Children)
                    {
                        item.Key.DataResult = this;
                    }
                }

                // The snapshot is taken before the dictionary gains the new group. Otherwise the
                // snapshot would already contain it, and the Add or Insert below would list it
                // twice.
                if (Gui && _resultsWatch == null)
                {
                    _resultsWatch = new ObservableCollection<GroupWordsIQ>(this.Results.Values);
                }

                this._dictionaryResults.Add(groupWordsIQ, groupWordsIQ);

                if (this._dispatcher == null)
                {
                    this._dispatcher = Dispatcher.CurrentDispatcher;
                }

                // The insert position is where the new group lands in the sorted keys. For
                // example, with stored A, C, D and new B, the sorted list is A, B, C, D and B is
                // inserted at index 1.
                if (this._resultComparisonGroups != null)
                {
                    List<GroupWordsIQ> listGroupsSorted = GetSortedResults();
                    int intInsertIndex = 0;
                    for (int i = 0; i < listGroupsSorted.Count; i++)
                    {
                        // The match uses hash codes. If an earlier sorted group shares the hash
                        // code, that earlier index is used.
                        if (listGroupsSorted[i].GetHashCode() == groupWordsIQ.GetHashCode())
                        {
                            intInsertIndex = i;
                            break;
                        }
                    }
                    this._dispatcher.Invoke(new Function_Void_2P_int_GroupWordsIQ(ResultsWatchInsert), intInsertIndex, groupWordsIQ);
                }
                else
                {
                    this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchAdd), groupWordsIQ);
                }

                // Subscribed only for groups that are newly stored, so an existing group is not
                // subscribed twice.
                groupWordsIQ.StateChanged += new IQ_ActionRequest(groupWordsIQ_StateChanged);
                groupWordsIQ.StateChangedDelete += new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

                groupWordsIQ.DataResult = this;
                groupWordsIqReturn = groupWordsIQ;
            }
            groupWordsIqReturn.ExistsInCurrentResult = true;
            return groupWordsIqReturn;
        }
        /// <summary>
        /// The group is detached and removed from both stores, then placed as a child under a
        /// top-level group made from the target text. If a group equal to that text already exists,
        /// the new one is disposed and the stored one is reused. The method always returns true.
        /// </summary>
        public bool MoveGroupWordsIQFromLevelZeroToOne(string stringTargetGroupText, GroupWordsIQ groupWordsIQ)
        {
            bool boolOK = true;

            // Handlers are removed before the group is taken out, so its later events no longer
            // reach this instance.
            groupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
            groupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

            this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), groupWordsIQ);

            this._dictionaryResults.Remove(groupWordsIQ);

            GroupWordsIQ newTargetGroupWordsIQ = new GroupWordsIQ(stringTargetGroupText, stringTargetGroupText, this._dispatcher);
            GroupWordsIQ resultTargetGroupWordsIQ = this.AddGroupWordsIQ(ref newTargetGroupWordsIQ);
            // The group now lives only under its parent, not in the top-level dictionary.
            resultTargetGroupWordsIQ.AddGroupWordsIQ(groupWordsIQ);

            return boolOK;
        }
        /// <summary>
        /// Groups at any level other than zero or one are left untouched.
        /// </summary>
        public void RemoveGroupWordsIQFromLevel(GroupWordsIQ groupWordsIQ)
        {
            if (groupWordsIQ.LevelDeep.Equals(GroupWordsIQ.LevelZero))
            {
                RemoveGroupWordsIQFromLevelZero(groupWordsIQ);
            }
            else if (groupWordsIQ.LevelDeep.Equals(GroupWordsIQ.LevelOne))
            {
                RemoveGroupWordsIQFromLevelOne(groupWordsIQ);
            }
        }
        public void RemoveGroupWordsIQFromLevelZero(GroupWordsIQ groupWordsIQ)
        {
            groupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
            groupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);
            this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), groupWordsIQ);
            this._dictionaryResults.Remove(groupWordsIQ);
        }
        /// <summary>
        /// The parent is asked to remove the child, with a flag telling it whether this was its
        /// only child. The flag is measured before removal, because afterwards the count has
        /// already dropped.
        /// </summary>
        public void RemoveGroupWordsIQFromLevelOne(GroupWordsIQ groupWordsIQ)
        {
            if (groupWordsIQ.LevelDeep.Equals(GroupWordsIQ.LevelOne))
            {
                GroupWordsIQ targetGroupWordsIQ = groupWordsIQ.Parent;
                bool bollastChildren = targetGroupWordsIQ.Children.Count.Equals(1);

                targetGroupWordsIQ.RemoveGroupWordsIQ(groupWordsIQ, bollastChildren);

                // A parent left with no children is unsubscribed, removed from both stores, and
                // disposed.
                if (targetGroupWordsIQ.Children.Count.Equals(0))
                {
                    targetGroupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
                    targetGroupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

                    if (this._dispatcher != null)
                    {
                        this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), targetGroupWordsIQ);
                    }

                    this._dictionaryResults.Remove(targetGroupWordsIQ);

                    targetGroupWordsIQ.Dispose();
                }
            }
        }
        /// <summary>
        /// Works like RemoveGroupWordsIQFromLevelOne, then re-adds the child at the top level. If
        /// an equal group is already stored there, AddGroupWordsIQ disposes groupWordsIQ, and the
        /// swap only reaches this method's local parameter. The method always returns true.
        /// </summary>
        public bool MoveGroupWordsIQFromLevelOneToZero(GroupWordsIQ groupWordsIQ)
        {
            bool boolOK = true;

            if (groupWordsIQ.LevelDeep.Equals(GroupWordsIQ.LevelOne))
            {
                GroupWordsIQ oldTargetGroupWordsIQ = groupWordsIQ.Parent;
                bool bollastChildren = false;

                if (oldTargetGroupWordsIQ.Children.Count.Equals(1))
                {
                    bollastChildren = true;
                }

                oldTargetGroupWordsIQ.RemoveGroupWordsIQ(groupWordsIQ, bollastChildren);

                if (oldTargetGroupWordsIQ.Children.Count.Equals(0))
                {
                    oldTargetGroupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
                    oldTargetGroupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

                    if (this._dispatcher != null)
                    {
                    this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), oldTargetGroupWordsIQ);
                    }

                    this._dictionaryResults.Remove(oldTargetGroupWordsIQ);
                    oldTargetGroupWordsIQ.Dispose();
                }

                this.AddGroupWordsIQ(ref groupWordsIQ);
            }
            return boolOK;
        }

        /// <summary>
        /// For example, with RemoveChildless on and the threshold at 2, a delete event marked
        /// WillDelete from a group with one child removes that group. The event is forwarded to
        /// StateChanged in every case.
        /// </summary>
        private void groupWordsIQ_StateChanged(object sender, IQEventOperation e)
        {
            // Se está adicionando, o evento já escalou antes. Só importa no caso de delete.
            GroupWordsIQ grt = (GroupWordsIQ)sender;
            if (_boolRemoveChildless && e.Operation == eOperation.Delete && e.WillDelete && grt.Children.Count < _intRemoveResultChildrenCount)
            {
                grt.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
                grt.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

                if (this._dispatcher != null)
                {
                    this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), grt);
                }

                this._dictionaryResults.Remove(grt);
            }

            if (this.StateChanged != null)
            {
                StateChanged(this, e);
            }
        }
        /// <summary>
        /// Uses the dispatcher passed in, not the stored one; a null dispatcher skips the
        /// collection update. The Delete event is raised even if the group was not held.
        /// </summary>
        public void RemoveGroupWordsIQ(GroupWordsIQ groupWordsIQ, Dispatcher dispatcher)
        {
            groupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
            groupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

            if (dispatcher != null)
            {
                dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), groupWordsIQ);
            }

            this._dictionaryResults.Remove(groupWordsIQ);

            IQEventOperation stateChange = new IQEventOperation(eOperation.Delete, true);

            if (StateChanged != null)
            {
                StateChanged(this, stateChange);
            }
        }
        /// <summary>
        /// Fired by a group that is being deleted. The group is unsubscribed first, so no further
        /// events from it arrive here.
        /// </summary>
        private void groupWordsIQ_StateChangedDelete(object sender, IQEventOperation e)
        {
            GroupWordsIQ grt = sender as GroupWordsIQ;

            grt.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);
            grt.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);

            if (this._dispatcher != null)
            {
                this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), grt);
            }

            this._dictionaryResults.Remove(grt);

            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }
        /// <summary>
        /// Groups are read from a copy of the values and walked backward, so the removals do not
        /// change the collection being enumerated.
        /// </summary>
        public void Reset()
        {
            if (!IgnoreReset)
            {
                if (_dictionaryResults != null)
                {
                    List<GroupWordsIQ> listGroups = new List<GroupWordsIQ>(_dictionaryResults.Values);
                    // aqui ocorre erro se removo usando _dictionaryResults porque ele é modificado interiormente (ir de trás para frente resolve)

                    for (int intIndex = listGroups.Count - 1; intIndex >= 0; intIndex--)
                    {
                        // A failure on one group is swallowed, so the remaining groups are still
                        // unsubscribed.
                        try
                        {
                            GroupWordsIQ groupWordsIQ = listGroups[intIndex];
                            groupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
                            groupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);
                            if (this._dispatcher != null)
                            {
                                this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), groupWordsIQ);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Clearing the collection at the end covers anything the per-group removals
                    // missed, including when the stored dispatcher was null during the loop.
                    _dictionaryResults.Clear();
                    if (this._dispatcher == null)
                    {
                        this._dispatcher = Dispatcher.CurrentDispatcher;
                    }
                    this._dispatcher.Invoke(new Function_Void_NP(ResultsWatchClear));
                }
            }
        }
        /// <summary>
        /// The dictionary holds each group as both key and value, so each group's Dispose runs
        /// twice and must tolerate a repeat call.
        /// </summary>
        public void Dispose()
        {
            if (_stringHeader != null)
            {
                _stringHeader = string.Empty;
                _stringHeader = null;
            }

            if (_dictionaryResults != null)
            {
                foreach (KeyValuePair<GroupWordsIQ, GroupWordsIQ> item in _dictionaryResults)
                {
                    item.Key.Dispose();
                    item.Value.Dispose();
                }
                _dictionaryResults.Clear();
                if (this._dispatcher != null)
                {
                    // The dispatcher is dropped after the final clear, so later calls on this
                    // instance that use it without a null check fail.
                    this._dispatcher.Invoke(new Function_Void_NP(ResultsWatchClear));
                    this._dispatcher = null;
                }
            }

            if (_menuOptionCommands != null)
            {
                for (int i = 0; i < _menuOptionCommands.Length; i++)
                {
                    _menuOptionCommands[i].Dispose();
                    _menuOptionCommands[i] = null;
                }
                _menuOptionCommands = null;
            }

            this.ResultComparisonGroups = null;
        }
        #endregion internals control

        #region MenuOptions
        /// <summary>
        /// A one-shot command: Execute runs the call delegate and then drops both delegates. A
        /// second Execute does nothing, and CanExecute then returns true because no check remains.
        /// </summary>
        private class MenuCommand : ICommand, IDisposable
        {
            private Function_Bool_1P_GroupWordsIQ _methodToCheckExecute;
            private Function_Bool_1P_GroupWordsIQ _methodToCall;
            public MenuCommand()
            { }
            public MenuCommand(object methodToCall, object methodToCheckExecute)
            {
                this._methodToCall = (Function_Bool_1P_GroupWordsIQ)methodToCall;
                this._methodToCheckExecute = (Function_Bool_1P_GroupWordsIQ)methodToCheckExecute;
            }
            public bool CanExecute(object parameter)
            {
                // With a check delegate present, the parameter must be exactly a GroupWordsIQ, not
                // a derived type, and the check must approve it.
                return _methodToCheckExecute == null || (parameter != null && parameter.GetType().Equals(typeof(GroupWordsIQ)) && _methodToCheckExecute((GroupWordsIQ)parameter));
            }
            /// <summary>
            /// Hooks into CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
            /// schedule.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add
                {
                    CommandManager.RequerySuggested += value;
                }
                remove
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
            public void Execute(object parameter)
            {
                if (_methodToCall != null)
                {
                    // A parameter that is not a GroupWordsIQ makes this cast throw.
                    _methodToCall((GroupWordsIQ)parameter);
                }
                _methodToCall = null;
                _methodToCheckExecute = null;
            }
            public void Dispose()
            {
                _methodToCall = null;
                _methodToCheckExecute = null;
            }
        }
        public Dictionary<int, Dictionary<string, object[]>> DataDelegates
        {
            get
            {
                return _dataDelegates;
            }
            set
            {
                _dataDelegates = value;
            }
        }
        /// <summary>
        /// Returns false when the level has no options. When it has options, a "ShowMenuDropDown"
        /// predicate stored under level + 100 decides. For example, level 1 consults key 101, and
        /// without that entry the answer is true.
        /// </summary>
        public bool ShowMenuDropDown(int intLevel, GroupWordsIQ groupWordsIQ)
        {
            bool boolReturn = false;

            if (_dataDelegates.ContainsKey(intLevel) && _dataDelegates[intLevel] != null && _dataDelegates[intLevel].Count > 0)
            {
                if (_dataDelegates.ContainsKey(intLevel + 100) && _dataDelegates[intLevel + 100] != null && _dataDelegates[intLevel + 100].Count > 0
                    && _dataDelegates[intLevel + 100].ContainsKey("ShowMenuDropDown") && _dataDelegates[intLevel + 100]["ShowMenuDropDown"] != null
                        && _dataDelegates[intLevel + 100]["ShowMenuDropDown"].Length > 0)
                {
                    boolReturn = ((Function_Bool_1P_GroupWordsIQ)_dataDelegates[intLevel + 100]["ShowMenuDropDown"][0])(groupWordsIQ);
                }
                else
                {
                    boolReturn = true;
                }
            }

            return boolReturn;
        }
        /// <summary>
        /// The label is element 2 of an option's array when that element is a string, otherwise the
        /// option's name. Returns null for a level with no options.
        /// </summary>
        public string[] MenuOptionsLabels(int intLevel, GroupWordsIQ groupWordsIQ)
        {
            string[] menuLabels = null;
            if (_dataDelegates.ContainsKey(intLevel) && _dataDelegates[intLevel] != null && _dataDelegates[intLevel].Count > 0)
            {
                int intCount = 0;
                menuLabels = new string[_dataDelegates[intLevel].Count];
                foreach (KeyValuePair<string, object[]> item in _dataDelegates[intLevel])
                {
                    // Labels, commands and parameters all walk the same inner dictionary. Their
                    // indexes line up only if that dictionary is not changed between the three
                    // calls.
                    if (item.Value.Length > 2 && item.Value[2] is String)
                    {
                        menuLabels[intCount] = item.Value[2] as string;
                    }
                    else
                    {
                        menuLabels[intCount] = item.Key;
                    }
                    intCount++;
                }
            }
            return menuLabels;
        }
        /// <summary>
        /// Commands handed out for a previous level are disposed first and stop working. Elements 0
        /// and 1 of each entry must be Function_Bool_1P_GroupWordsIQ or null, or the cast
        /// throws.
        /// </summary>
        public ICommand[] MenuOptionCommands(int intLevel)
        {
            if (_menuOptionCommands != null)
            {
                for (int i = 0; i < _menuOptionCommands.Length; i++)
                {
                    _menuOptionCommands[i].Dispose();
                    _menuOptionCommands[i] = null;
                }
                _menuOptionCommands = null;
            }
            if (_dataDelegates.ContainsKey(intLevel) && _dataDelegates[intLevel] != null && _dataDelegates[intLevel].Count > 0)
            {
                int intCount = 0;
                _menuOptionCommands = new MenuCommand[_dataDelegates[intLevel].Count];
                foreach (KeyValuePair<string, object[]> item in _dataDelegates[intLevel])
                {
                    _menuOptionCommands[intCount] = new MenuCommand(item.Value[0], item.Value[1]);
                    intCount++;
                }
            }
            return _menuOptionCommands;
        }
        /// <summary>
        /// Every slot holds the same group, one slot per option, so each command receives it as its
        /// parameter.
        /// </summary>
        public object[] MenuOptionCommandParameters(int intLevel, GroupWordsIQ groupWordsIQ)
        {
            object[] commandParameters = null;

            if (_dataDelegates.ContainsKey(intLevel) && _dataDelegates[intLevel] != null && _dataDelegates[intLevel].Count > 0)
            {
                int intCount = 0;
                commandParameters = new object[_dataDelegates[intLevel].Count];
                foreach (KeyValuePair<string, object[]> item in _dataDelegates[intLevel])
                {
                    commandParameters[intCount] = groupWordsIQ;
                    intCount++;
                }
            }

            return commandParameters;
        }
        #endregion MenuOptions

        #region executions
        /// <summary>
        /// Expects the run data under that key to be a List&lt;ParagraphIQ&gt;; the cast throws
        /// otherwise.
        /// </summary>
        public void RunReset_ExistsInCurrentResults(DataObjectIQ dataObjectIq)
        {
            List<ParagraphIQ> listAddedParagraphs = ((List<ParagraphIQ>)dataObjectIq.GetRunData("rd_list_paragraphs_to_process"));
            this.RunReset_ExistsInCurrentResults(listAddedParagraphs);
        }
        public void RunReset_ExistsInCurrentResults(IEnumerable<GroupWordsIQ> listAddedGroups)
        {
            // The Hashtable is used as a set of position ids. Groups without a start position add
            // nothing.
            Hashtable hashtablePositionIds = new Hashtable();
            foreach (var item in listAddedGroups)
            {
                if (item.PositionStart != null)
                {
                    hashtablePositionIds[item.PositionStart.Id] = true;
                }
            }
            this.RunReset_ExistsInCurrentResults(hashtablePositionIds);
        }
        public void RunReset_ExistsInCurrentResults(List<ParagraphIQ> listAddedParagraphs)
        {
            Hashtable hashtablePositionIds = new Hashtable();
            foreach (var item in listAddedParagraphs)
            {
                if (item.Position != null)
                {
                    hashtablePositionIds[item.Position.Id] = true;
                }
            }
            this.RunReset_ExistsInCurrentResults(hashtablePositionIds);
        }
        /// <summary>
        /// With no argument, null is passed to every stored group; what null means is decided by
        /// each group.
        /// </summary>
        public void RunReset_ExistsInCurrentResults(Hashtable targetParagraphsIds = null)
        {
            foreach (var item in this.Results)
            {
                item.Value.RunReset_ExistsInCurrentResults(targetParagraphsIds);
            }
        }

        /// <summary>
        /// Walks a backward copy of the values so removals are safe. Each group that returns true
        /// is detached, reset to level zero with no parent, removed from both stores, and disposed.
        /// </summary>
        public void RunReleaseFromGui_BasedOn_ExistsInCurrentResults()
        {
            List<GroupWordsIQ> listGroups = new List<GroupWordsIQ>(_dictionaryResults.Values);
            // aqui ocorre erro se removo usando _dictionaryResults porque ele é modificado interiormente (ir de trás para frente resolve)

            for (int intIndex = listGroups.Count - 1; intIndex >= 0; intIndex--)
            {
                GroupWordsIQ groupWordsIQ = listGroups[intIndex];
                if (groupWordsIQ.RunReleaseFromGui_BasedOn_ExistsInCurrentResults())
                {
                    groupWordsIQ.StateChanged -= new IQ_ActionRequest(groupWordsIQ_StateChanged);
                    groupWordsIQ.StateChangedDelete -= new IQ_ActionRequest(groupWordsIQ_StateChangedDelete);

                    groupWordsIQ.LevelDeep = GroupWordsIQ.LevelZero;
                    groupWordsIQ.Parent = null;
                    // Removes directly when already on the dispatcher's thread and marshals
                    // otherwise. Either way, _dispatcher must be set.
                    if (this._dispatcher.CheckAccess())
                    {
                        this.ResultsWatchRemove(groupWordsIQ);
                    }
                    else
                    {
                        this._dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(ResultsWatchRemove), groupWordsIQ);
                    }
                    this.Results.Remove(groupWordsIQ);

                    groupWordsIQ.Dispose();
                }
            }
        }
        #endregion
    }
}
