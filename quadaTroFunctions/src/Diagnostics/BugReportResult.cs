namespace quadaTro.Functions.Diagnostics;

/// <summary>The report server's answer: the report's id, or an error code and the server's words.</summary>
public sealed record BugReportResult(bool Ok, string ReportId = "", string Code = "", string Message = "");
