/*
 * Holds the date range and the air-time-invalid flag for the root node. Both are set only inside
 * the class, and since it is not a NotificationObject, changes raise no notification.
 */
using PacketModel.Services;
using System;

namespace SharedVisualizationModule.ViewModel
{
    //####################################################################################
    public class RootNodeViewModel
    {
        //################################################################################
        private DateRange m_DateRange;
        private Boolean m_AirTimeIsInvalid;

        //################################################################################
        public DateRange ItsDateRange
        {
            get; private set;
        }

        //################################################################################
        public Boolean ItsAirTimeIsInvalid
        {
            get; private set;
        }
    }
}
