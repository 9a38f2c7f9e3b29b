/*
 * Shows team facility reports grouped into three text sections, or an empty notice when there are
 * none. Open takes an explicit list or, when null, the lobby's reports from the current view,
 * which must then be a TeamFacilitiesMyView. SetInfo concatenates each report's message into the
 * section for its type and repositions the table so the sections fit their new text.
 */
using Valvador;
using UnityEngine;
using System.Collections.Generic;
using Valvador.UI;
using Valvador.NGUI;
using DataModel = HRBall.DataModel;
using View = HRBall.View;

namespace HRBall.Popup
{
    public class TFReportPopup : NGUIPopup
    {
        public PopupState Open(List<DataModel.TeamFacilityReport> reports = null)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TF");

            if (reports != null)
            {
                this.reports = reports;
            }
            else
            {
                this.reports = (UIManager.Instance.CurrentView as View.TeamFacilitiesMyView).GetTeamFacilityLobby().reports;
            }

            SetInfo();
            ShowLayer();
            return state;
        }

        private void SetInfo()
        {
            // The three strings are reset only here, so reopening with reports does not append to
            // the previous text. Report types outside the five cases are ignored; if all are,
            // Infos is still shown with empty sections.
            if (this.reports.Count > 0)
            {
                this.facilityReport = string.Empty;
                this.guestReport = string.Empty;
                this.trainingReport = string.Empty;

                foreach(var report in this.reports)
                {
                    switch(report.type)
                    {
                        case DataModel.TeamFacilityReportType.FAME_ACHIEVE:
                        case DataModel.TeamFacilityReportType.FACILITY_BUILD_COMPLETE:
                        case DataModel.TeamFacilityReportType.BUILD_ASSISTED:
                            SetTeamFacilitiesReport(report);
                            break;
                        case DataModel.TeamFacilityReportType.STAMPED:
                            SetGestRoomReport(report);
                            break;
                        case DataModel.TeamFacilityReportType.TRAINING_CENTER:
                            SetTrainingCampReport(report);
                            break;
                    }
                }

                Find<UILabel>("Infos/Scroll/Table/TeamFacilities_Report/Label").text = this.facilityReport;
                Find<UILabel>("Infos/Scroll/Table/GestRoom_Report/Label").text = this.guestReport;
                Find<UILabel>("Infos/Scroll/Table/TrainingCamp_Report/Label").text = this.trainingReport;

                Find("Infos").SetActive(true);
                Find("Empty").SetActive(false);

                // Repositions after the text is set so the table lays its sections out for their
                // new label sizes.
                table.Reposition();
            }
            else
            {
                Find("Infos").SetActive(false);
                Find("Empty").SetActive(true);
            }
        }

        /// <summary>
        /// Facility and training messages are separated by a blank line, guest room messages by a
        /// single line break.
        /// </summary>
        private void SetTeamFacilitiesReport(DataModel.TeamFacilityReport report)
        {
            this.facilityReport += report.message + "\n\n";
        }

        private void SetGestRoomReport(DataModel.TeamFacilityReport report)
        {
            this.guestReport += report.message + "\n";
        }

        private void SetTrainingCampReport(DataModel.TeamFacilityReport report)
        {
            this.trainingReport += report.message + "\n\n";
        }

        [SerializeField]
        private UITable table;

        private List<DataModel.TeamFacilityReport> reports;
        private string facilityReport = string.Empty;
        private string guestReport = string.Empty;
        private string trainingReport = string.Empty;
    }
}
