/*
 * Error codes with explicit values, so declaration order does not set them: INVALID_PASSWORD is
 * 10901 yet listed before 10101, and casting an unlisted code gives an unnamed value.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    public enum ErrorType {
        UNKNOWN_EXCEPTION = 10000,
        PARAMETER_MISSED = 10011,
        PARAMETER_TYPE_MISMATCH = 10012,
        PARAMETER_VALIDATION_FAILED = 10013,
        SESSION_HEADER_REQUIRED = 10021,
        SESSION_EXPIRED = 10022,
        
        INVALID_PASSWORD = 10901,

        ALREADY_USED_TEAMNAME = 10101,
        ALREADY_EXIST_CRETAED_TEAM = 10102,
		INVALID_TEAMNAME_NOT_ALLOWED_CHARACTER = 10103,
		INVALID_TEAMNAME_LENGTH = 10104,
    }
}
