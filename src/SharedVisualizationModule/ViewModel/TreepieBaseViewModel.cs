using Infrastructure.Enums;
using RalnoVan.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SharedVisualizationModule.ViewModel
{
    //####################################################################################
    public class TreepieBaseViewModel : NotificationObject
    {
        //################################################################################
        private Boolean m_AirTimeInvalidTextVisibilityFlag;
        /// <summary>
        /// Backs ItsArcList. Keep it sorted in descending order by percentage, as the summary of
        /// ItsArcList requires.
        /// </summary>
        private List<Arc> m_ArcList;
        private String m_Title;
        private TreepieTypeEnum m_Type;
        private Point m_Origin;

        /// <summary>
        /// Shows the invalid air time text over this pie.
        /// </summary>
        public Boolean ItsAirTimeInvalidTextVisibilityFlag
        {
            get { return m_AirTimeInvalidTextVisibilityFlag; }
            set
            {
                m_AirTimeInvalidTextVisibilityFlag = value;
                OnPropertyChanged("ItsAirTimeInvalidTextVisibilityFlag");
            }
        }

        /// <summary>
        /// Methods ItsArcList contains a list of Arcs that make up all Arcs in the Treepie for
        /// a specified treepie. This particular implementation requires that each Arc list be
        /// sorted in descending order by the m_Percentage field of the Arc.
        /// </summary>
        public List<Arc> ItsArcList
        {
            get { return m_ArcList; }
            set
            {
                // Assigning a new list notifies bindings, but changing the list in place does not.
                // Replace the whole list so the view redraws.
                m_ArcList = value;
                OnPropertyChanged("ItsArcList");
            }
        }

        /// <summary>
        /// Centre point of the pie in view coordinates.
        /// </summary>
        public Point ItsOrigin
        {
            get { return m_Origin; }
            set
            {
                m_Origin = value;
                OnPropertyChanged("ItsOrigin");
            }
        }

        public String ItsTitle
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                OnPropertyChanged("ItsTitle");
            }
        }

        /// <summary>
        /// Tells which split, such as packets, bytes or air time, this pie shows.
        /// </summary>
        public TreepieTypeEnum ItsTreepieType
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                OnPropertyChanged("ItsTreepieType");
            }
        }
    }
}
