/*
 * Carries an ErrorReportDto inside an exception so code further up can recover the structured
 * error. StatusCode is 400 unless an object initializer sets it, because every constructor assigns
 * it before init runs.
 */
using System;
using System.Runtime.CompilerServices;
using Domain.Dto;
using Utilities.Precondition;
// ReSharper disable once CheckNamespace

namespace Domain.InternalApi;

public class HttpResponseException : ApplicationException
{
    public int StatusCode { get; init; }

    public ErrorReportDto Error { get; }

    public HttpResponseException(ErrorReportDto error) : base(error.NotNull().ErrorDescription)
    {
        this.StatusCode = 400;
        this.Error = error;
    }
    public HttpResponseException(ErrorReportDto error, string message) : base(message)
    {
        this.StatusCode = 400;
        this.Error = error;
    }
    public HttpResponseException(ErrorReportDto error, string message, Exception innerException) : base(message, innerException)
    {
        this.StatusCode = 400;
        this.Error = error;
    }
    public override string ToString()
    {
        // When RuntimeFeature.IsDynamicCodeSupported is false, the literal class name is put in
        // front of the base text.
        return RuntimeFeature.IsDynamicCodeSupported ? base.ToString() : "HttpResponseException" + base.ToString();
    }
}
