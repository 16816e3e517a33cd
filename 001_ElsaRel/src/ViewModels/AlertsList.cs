/*
 * Groups alerts under one section heading for the alerts page's grouped list.
 */
using ElsaRel.Helpers;
using ElsaRel.Objects;

namespace ElsaRel.ViewModels
{
    public class AlertsList : ObservableRangeCollection<Alert>
    {
        public string Header { get; set; }
    }
}
