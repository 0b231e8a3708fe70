using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using Symenex.Helpers;
using System.Reflection;

namespace Symenex.IQ.Build
{
  public class Filters
  {
    #region Fields
    public static char LINK_TERM_DEFINITION_SPLIT_TOKEN = '|';
    public static string DOCUMENT_ID_SUFFIX_PREFIX_GUI = "Defined in ";
    public static string DOCUMENT_ID_SUFFIX_MENU = "Doc ";
    public static string DOCUMENT_ID_MASK = " ({0})";
    private DocumentIQ _documentIQ;
    private readonly string _stringTmpPath;

    public object WordDocument { get; private set; }

    /// <summary>
    /// Identified objects that can filter.
    /// </summary>
    private Dictionary<string, IFilter> _filters;
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Constructor.
    /// </summary>
    public Filters(object objectWordDocument, DocumentIQ documentIQ, string stringTmpPath)
    {
        WordDocument = objectWordDocument;
      _documentIQ = documentIQ;
      _stringTmpPath = stringTmpPath;
    }
    #endregion Constructors

    #region Methods
    public void Process(Dictionary<string, DataResultDated> dictionaryResultCache, DocumentIQ documentIq, 
      DataObjectIQ dataObjectIq, Dispatcher dispatcher)
    {
      // A null document or one with no story paragraphs leaves every cached result untouched,
      // including its FirstLoad flag.
      if (documentIq == null || documentIq.StoriesParagraphs.Count == 0)  return;

      if (ProcessHelpers.Abort) return;

      // Get the runs that we are supposed to process.
      List<ParagraphIQ> listParagraphs = (List<ParagraphIQ>)dataObjectIq.GetRunData("rd_list_paragraphs_to_process");

      // Call Process on any loaded within our local filter cache.   Only 
      // call paragraphs when we are supposed to process.   This mostly controls
      // the Numbers filter for productivity.
      foreach (KeyValuePair<string, DataResultDated> item in dictionaryResultCache)
        if (_filters.ContainsKey(item.Key)
         && (((listParagraphs != null && listParagraphs.Count > 0) || item.Value.DataResultData.FirstLoad == true)))
        {
        // A failing filter is swallowed here so the remaining cached filters still run in this
        // pass.
        try
        {
          Process(item.Value.DataResultData, documentIq, dataObjectIq, dispatcher);
        }
        catch (Exception)
        {
        }

        // Cleared even when the filter threw, so a failed first load is not retried unless
        // paragraphs are queued later.
        item.Value.DataResultData.FirstLoad = false;
      }
    }

    /// <summary>
    /// Processes each filter's text.
    /// </summary>
    /// <param name="dataResult">result to load to</param>
    /// <param name="documentIq">document</param>
    /// <param name="dataObjectIq">run data</param>
    /// <param name="dispatcher">The dispatcher.</param>
    public void Process(DataResult dataResult, DocumentIQ documentIq, DataObjectIQ dataObjectIq, Dispatcher dispatcher)
    {
      if (documentIq.StoriesParagraphs.Count == 0) return;

      if (ProcessHelpers.Abort) return;

      String id = dataResult.DataType;

      // _filters is null until FilteringObjects has been read once, so this overload does nothing
      // before discovery.
      if (_filters != null && _filters.ContainsKey(id))
      {
        IFilter filterWorker = _filters[id];

            // DoNotReload filters fill their result once. After that they run again only if the
            // result has been emptied (Results.Count == 0).
            if (filterWorker.RunScope != eRunScope.DoNotReload
                || dataResult.Results.Count == 0)
                filterWorker.Process(dataResult, documentIq, dataObjectIq, dispatcher);
      }
    }
      
    /// <summary>
    /// Gets a dictionary of the contained FilteringObject(s).
    /// </summary>
    public Dictionary<String, IFilter> FilteringObjects
    {
      get
      {
        // Discovery runs once, lazily, on first access. Later calls return the same instances, so
        // each filter is a single shared object.
        if (_filters == null)
        {
          _filters = new Dictionary<String, IFilter>();
          ReflectionHelper reflectionHelper = new ReflectionHelper();
          IEnumerable<Assembly> assemblies = reflectionHelper.LoadAssemblies();

          foreach (Assembly assembly in assemblies)
          {
            try
            {
              // GetTypes or a filter constructor throwing drops the rest of that assembly's types.
              // Other assemblies are still scanned.
              Type[] types = assembly.GetTypes();
              for (int i = 0; i < types.Length; i++)
              {
                // Only concrete types are kept; Activator.CreateInstance needs a public
                // parameterless constructor.
                if (typeof(IFilter).IsAssignableFrom(types[i])
                    && !types[i].IsInterface
                    && !types[i].IsAbstract)
                {
                  IFilter filteringObject = (IFilter)Activator.CreateInstance(types[i]);
                  string stringFilteringObjectId = filteringObject.Id;
                  // When two types report the same Id, the first one found wins. The later
                  // instance is dropped without having its properties set.
                  if (!_filters.ContainsKey(stringFilteringObjectId))
                  {
                    // Properties are injected before the filter is registered, so a registered
                    // filter always had the set attempted. Because SetObjectProperty can throw,
                    // one failing filter also skips the rest of its assembly.
                    SetObjectProperty(filteringObject, "DocumentIQ", "Symenex.IQ.Build.DocumentIQ", _documentIQ);
                    SetObjectProperty(filteringObject, "Document", "System.Object", WordDocument);
                    _filters.Add(stringFilteringObjectId, filteringObject);
                  }
                }
              }
            }
            catch (Exception)
            {
              //nothing to do
            }
          }
        }

        return _filters;
      }
    }

    /// <summary>
    /// This routine will load the object identified by stringFilterId
    /// as the child to dataResult.  If stringCaption is specified then
    /// that will be load as the root node to the load.
    /// </summary>
    public DataResult CreateDataResult(Dictionary<String, DataResultDated> dictionaryResultCache,
        String stringFilterId, String stringCaption, Dispatcher dispatcher)
    {
      DataResult dataResultReturn = null;

      // Reading FilteringObjects may trigger discovery here.
      if (FilteringObjects.ContainsKey(stringFilterId))
      {
        // Returns null when this filter already has a cache entry; the result is created only once
        // per id. The check happens inside the lock, so two callers cannot both add it.
        lock (dictionaryResultCache)
        {
          if (!dictionaryResultCache.ContainsKey(stringFilterId))
          {
            IFilter filteringObject = FilteringObjects[stringFilterId];
            DataResultDated dataResultDated = new DataResultDated();
            dataResultDated.DataResultData = filteringObject.CreateDataResult(stringCaption, dispatcher);
            // DateTime.MinValue marks the entry with the earliest possible timestamp, so it
            // compares older than any real load time.
            dataResultDated.DataResulDateTime = DateTime.MinValue;
            dictionaryResultCache.Add(stringFilterId, dataResultDated);
            dataResultReturn = dataResultDated.DataResultData;
          }
        }

      }
      else
      {
        // Unknown ids get a placeholder result that is not cached, so a new one is built on every
        // call.
        dataResultReturn = new DataResult(string.Empty, dispatcher);
        dataResultReturn.Header = String.Format("Unknown {0} - {1}", stringFilterId, stringCaption);
      }

      return dataResultReturn;
    }

    /// <summary>
    /// Load a dataresult list with results.
    /// </summary>
    /// <param name="dataResult"></param>
    /// <param name="groups"></param>
    /// <param name="groupWordsSided"></param>
    /// <param name="comparisonGroups"></param>
    /// <param name="dictionaryDescriptions">Descriptions</param>
    /// <param name="dispatcher">For Freezable</param>
    /// <returns>DataResult</returns>
    public static DataResult LoadResults(DataResult dataResult, List<GroupWordsIQ> groups, 
      SortedList<string, List<GroupWordsIQ>> groupWordsSided,
      Comparison<GroupWordsIQ> comparisonGroups,
      Dictionary<string, string> dictionaryDescriptions, Dispatcher dispatcher)
    {
      // One character map is shared by every parent group that has symbols.
      Hashtable hashTableTokens = (Hashtable)DataObjectIQ.SideFilters[eSideFilterType.Abbreviations_US]["CharacterMap"][eSideFilterTriggersCollectionType.Hashtable];
      // Sorts the caller's list in place, so the parents are added in comparisonGroups order.
      groups.Sort(comparisonGroups);
      for (int indexGroup = 0; indexGroup < groups.Count; indexGroup++)
      {
        string stringTextKey = groups[indexGroup].Text;
        String stringRequestDescription = string.Empty;
        // With no description, or no dictionary at all, the term's own text is used as its
        // description.
        if (dictionaryDescriptions == null || !dictionaryDescriptions.ContainsKey(stringTextKey))
        {
          stringRequestDescription = stringTextKey;
        }
        else
        {
          stringRequestDescription = dictionaryDescriptions[stringTextKey];
        }

        TextExtendedIQ textExtendedIQ;
        TextExtendedIQ textExtendedIQAll;
        // Extended text and the character map are attached only to groups with symbols. Plain
        // groups keep all three null.
        if (groups[indexGroup].HasSymbols)
        {
          textExtendedIQ = new TextExtendedIQ(groups[indexGroup].RunsWordML, eCompareTypeSpacesHyphenes.Normalized);
          textExtendedIQAll = new TextExtendedIQ(groups[indexGroup].RunsWordML, eCompareTypeSpacesHyphenes.Normalized);
        }
        else
        {
          textExtendedIQ = null;
          textExtendedIQAll = null;
        }

        /* parent */
        GroupWordsIQ groupWordsIQParent = new GroupWordsIQ(stringRequestDescription, stringTextKey, dispatcher)
            {
              TextExtended = textExtendedIQ, 
              TextAllExtended = textExtendedIQAll,
              CharacterTranslation = textExtendedIQ == null ? null : hashTableTokens
            };

        // Several dictionary terms can resolve to the same text, so this may return an existing
        // parent rather than the new one.
        GroupWordsIQ groupWordsResultParent = dataResult.AddGroupWordsIQ(ref groupWordsIQParent);
        // There are multiple terms in the dictionary that get resolved to the same string.
        // We need to know if this string existed in the result at all, or if the confirmatory
        // state is bad.  We were encountering cases where the confirmatory state was good
        // for a subset of the terms but the other terms were bad.  This resolves the issue.
        groupWordsResultParent.ExistsInCurrentResult = true;
        GroupWordsIQ groupWordsIQChild = new GroupWordsIQ(groups[indexGroup].Words, eGroupWordsIQType.ResultTextSection, dispatcher)
                {
                    Type = eGroupWordsIQType.ResultTextSection
                };

        // Children are matched by their words. A duplicate keeps the existing node, with its
        // reviewed state, and only refreshes its presence flag.
        if (!groupWordsResultParent.Children.ContainsKey(groupWordsIQChild))
        {
          groupWordsResultParent.AddGroupWordsIQ(groupWordsIQChild);
          groupWordsIQChild.IsReviewed = groups[indexGroup].IsReviewed;
          groupWordsIQChild.ExistsInCurrentResult = true;
        }
        else
        {
          groupWordsResultParent.Children[groupWordsIQChild].ExistsInCurrentResult = true;
          // The unused new child is disposed, because only the existing node stays in the tree.
          groupWordsIQChild.Dispose();
        }

        // Must run after the child is added or updated, so the parent's reviewed state reflects
        // every child.
        groupWordsResultParent.SetReviewedByChildren();
      }

      // Load our sided list.
      LoadResultsProperNouns(dataResult, groupWordsSided, comparisonGroups, dispatcher);

      return dataResult;
    }

    /// <summary>
    /// Takes the groupWordsSided sorted list of results, and loads them into
    /// datResult.   
    /// </summary>
    /// <param name="dataResult"></param>
    /// <param name="groupWordsSided"></param>
    /// <param name="comparisonGroups"></param>
    /// <param name="dispatcher">For Freezable</param>
    public static void LoadResultsProperNouns(DataResult dataResult, SortedList<string, List<GroupWordsIQ>> groupWordsSided,
      Comparison<GroupWordsIQ> comparisonGroups, Dispatcher dispatcher)
    {
      // A null sided list adds nothing; the main groups are already loaded.
      if (groupWordsSided != null)
      {
        for (int sideIndex = 0; sideIndex < groupWordsSided.Count; sideIndex++)
        {
          List<GroupWordsIQ> groupWords = groupWordsSided.Values[sideIndex];
          // Sorts each side's list in place before its entries are added.
          groupWords.Sort(comparisonGroups);

          String side = groupWordsSided.Keys[sideIndex];
          GroupWordsIQ groupWordsIQ = new GroupWordsIQ(side, side, dispatcher);
          // The side header is keyed by its name, which serves as both text and description.
          GroupWordsIQ groupWordsIQResult = dataResult.AddGroupWordsIQ(ref groupWordsIQ);
          // A side whose list is empty keeps its header but is flagged absent from this result.
          groupWordsIQResult.ExistsInCurrentResult = groupWords.Count > 0;
          for (int indexGroup = 0; indexGroup < groupWords.Count; indexGroup++)
          {
            Hashtable hashTableTokens = (Hashtable)DataObjectIQ.SideFilters[eSideFilterType.Abbreviations_US]["CharacterMap"][eSideFilterTriggersCollectionType.Hashtable];
            TextExtendedIQ textExtendedIQ = new TextExtendedIQ(groupWords[indexGroup].RunsWordML, eCompareTypeSpacesHyphenes.Normalized);
            TextExtendedIQ textExtendedIQAll = new TextExtendedIQ(groupWords[indexGroup].RunsWordML, eCompareTypeSpacesHyphenes.Normalized);

            /* parent */
            GroupWordsIQ groupWordsIQParent = new GroupWordsIQ(groupWords[indexGroup].Text, groupWords[indexGroup].Text, dispatcher)
                {TextExtended = textExtendedIQ, TextAllExtended = textExtendedIQAll, CharacterTranslation = hashTableTokens};

            // Several entries on one side can share text. The parent is looked up again below so
            // the existing node is used either way.
            if (!groupWordsIQResult.Children.ContainsKey(groupWordsIQParent))
            {
              groupWordsIQResult.AddGroupWordsIQ(groupWordsIQParent);
            }

            GroupWordsIQ groupWordsResultParent = groupWordsIQResult.Children[groupWordsIQParent];
            groupWordsResultParent.ExistsInCurrentResult = true;
            GroupWordsIQ groupWordsIQChild = new GroupWordsIQ(groupWords[indexGroup].Words, eGroupWordsIQType.ResultTextSection, dispatcher)
                    {Type = eGroupWordsIQType.ResultTextSection};

            // Unlike the main groups, a new child here does not copy IsReviewed, and the parent's
            // reviewed state is not recomputed.
            if (!groupWordsResultParent.Children.ContainsKey(groupWordsIQChild))
            {
              groupWordsResultParent.AddGroupWordsIQ(groupWordsIQChild);
            }
            else
            {
              groupWordsResultParent.Children[groupWordsIQChild].ExistsInCurrentResult = true;
              groupWordsIQChild.Dispose();
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets a property of objectWork, or calls a method of that name.
    /// </summary>
    /// 
    /// <param name="objectWork">Object to interrogate.</param>
    /// <param name="stringPropertyName">Property or method name.</param>
    /// <param name="stringPropertyType">Property type as a string.</param>
    /// <param name="objectPropertyValue">Value to set.</param>
    /// <returns></returns>
    public static bool SetObjectProperty(object objectWork, string stringPropertyName,
        string stringPropertyType, object objectPropertyValue)
    {
      bool bSetObjectPropertyAttempted = false;

      // A null or empty type name skips the property path and goes straight to the method lookup.
      if (stringPropertyType != null && stringPropertyType.Length > 0)
      {
        PropertyInfo oPropertyInfo = objectWork.GetType().GetProperty(stringPropertyName);
        // The property type is compared by its full name, e.g. "System.Object". A property
        // declared with a derived or base type does not match.
        if (oPropertyInfo != null && oPropertyInfo.PropertyType.ToString() == stringPropertyType)
        {
          object[] oaParm;
          oaParm = new object[] { objectPropertyValue };
          try
          {
            object oType = objectWork.GetType().InvokeMember(oPropertyInfo.Name,
                BindingFlags.SetProperty, null, objectWork, oaParm);
            if (oType != null)
              bSetObjectPropertyAttempted = true;
          }
          catch (Exception ex)
          {
            while (ex.InnerException != null) ex = ex.InnerException;

            // Exceptions whose Source is "Symenex" are rethrown unchanged. All others are wrapped
            // with the target type, name and value as context.
            if (ex.Source.CompareTo("Symenex") == 0)
            {
              throw ex;
            }
            else
            {
              throw new Exception("SetObjectProperty (" + objectWork.GetType().ToString() + ")" + Environment.NewLine
                            + "Property Name(" + stringPropertyName + ")" + Environment.NewLine
                            + "Property Type(" + stringPropertyType + ")" + Environment.NewLine
                            + "Property Value(" + objectPropertyValue.ToString() + ")" + Environment.NewLine
                            + ex.Message + Environment.NewLine
                            + ex.StackTrace);
            }
          }
        }
      }

      // Reached when there is no matching property, or when the setter call did not mark the
      // attempt.
      if (!bSetObjectPropertyAttempted)
      {
        //this means we haven't found the property, let's try with a method of that name
        //get method, only if the parms are not null
        if (objectPropertyValue != null)
        {
          // The method is looked up by the value's runtime type, so it needs a parameter of
          // exactly that type.
          Type[] oaType = new Type[] { objectPropertyValue.GetType() };
          MethodInfo oMethodInfo = objectWork.GetType().GetMethod(stringPropertyName, oaType);
          if (oMethodInfo != null)
          {
            object[] oaParm;
            oaParm = new object[] { objectPropertyValue };
            try
            {
              oMethodInfo.Invoke(objectWork, oaParm);
              bSetObjectPropertyAttempted = true;
            }
            catch (Exception ex)
            {
              while (ex.InnerException != null) ex = ex.InnerException;
              if (ex.Source.CompareTo("Symenex") == 0)
              {
                throw ex;
              }
              else
              {
                throw new Exception("SetObjectProperty (" + objectWork.GetType().ToString() + ")" + Environment.NewLine
                              + "Method Name(" + stringPropertyName + ")" + Environment.NewLine
                              + "Method Type(" + stringPropertyType + ")" + Environment.NewLine
                              + "Method Value(" + objectPropertyValue.ToString() + ")" + Environment.NewLine
                              + ex.Message + Environment.NewLine
                              + ex.StackTrace);
              }
            }
          }
        }
        else
        {
          //parameterless method, as the value is null
          Type[] oaType = new Type[0];
          MethodInfo oMethodInfo = objectWork.GetType().GetMethod(stringPropertyName, oaType);
          if (oMethodInfo != null)
          {
            object[] oaParm = new object[0];
            try
            {
              oMethodInfo.Invoke(objectWork, oaParm);
              bSetObjectPropertyAttempted = true;
            }
            catch (Exception ex)
            {
              while (ex.InnerException != null) ex = ex.InnerException;
              throw new Exception("SetObjectProperty (" + objectWork.GetType().ToString() + ")" + Environment.NewLine
                            + "Method Name(" + stringPropertyName + ")" + Environment.NewLine
                            + ex.Message + Environment.NewLine
                            + ex.StackTrace);
            }
          }
        }
      }

      // True only when a setter or method call completed here; false when nothing matched.
      return bSetObjectPropertyAttempted;
    }
    #endregion Methods
  }

  /// <summary>
  ///Dated cache result with datetime
  ///</summary>
  public class DataResultDated
  {
    #region Fields
    public DataResult DataResultData;
    /// <summary>
    /// Load time for this cached result; a new entry starts at DateTime.MinValue.
    /// </summary>
    public DateTime DataResulDateTime; // For reloading
    #endregion Fields
  }
}
