/*
 * Gets the ErrorReportDto from an exception when, after Unwrap, it is an HttpResponseException;
 * null input or any other exception type gives null.
 */
using System;
using Domain.Dto;
using Utilities.Common;

namespace Domain.InternalApi;

public static class HttpResponseExtentions
{
    public static ErrorReportDto? ExtractErrorReport(this Exception? exception)
    {
        if (exception == null) return null;
        Exception unwrappedException = exception.Unwrap();
        if (unwrappedException is HttpResponseException httpResponseException) return httpResponseException.Error;
        return null;
    }

}
