using System.Threading;
using WellaRia;
using WelleFen;

namespace PrivaFen {

  /// <summary>
  /// The rest of ctlLeaveAnalysis: the requery that runs MyAsyncRequery off the UI thread and
  /// fills one row per employee when it ends.
  /// </summary>
  public partial class ctlLeaveAnalysis {
    private MyAsyncRequery m_oRunning;

    /// <summary>
    /// Needs a filter from Requery(filter, ongoing). The first requery subscribes the grid to
    /// leave changes, which Dispose undoes.
    /// </summary>
    public void Requery() {
      if (m_oFilter == null)
        return;
      if (!m_fSubscribed) {
        m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
        m_fSubscribed = true;
      }
      m_oRunning = new MyAsyncRequery(m_oGlobal, m_oFilter, m_iSort, m_oOngoing);
      BeginRequeryingList(new Thread(new ThreadStart(m_oRunning.Work)));
    }

    protected override void OnRequeryCompleted() {
      MyAsyncRequery done = m_oRunning;
      Unbind();
      Rows.Clear();
      if (done.Exception == null && done.Authorized) {
        foreach (LeaveAnalysisRowForEmployee row in done.Result) {
          Rows.Add(new object[] {
            row.RowID, row.Name, row.Incidents.ToString(),
            row.PercentWorkingTimeLost.ToString("0.0") + "%",
            row.LostHoursPerWeek.ToString("0.00"),
            row.AvgHoursPerIncident.ToString("0.00"),
            row.BradfordFactor.ToString("0")
          });
        }
      }
      Bind();
      if (done.Exception == null && !done.Authorized)
        EndRefreshingList(false, new FriendlyException("You are not permitted to view the leave analysis."));
      else
        EndRefreshingList(true, done.Exception);
    }
  }
}
