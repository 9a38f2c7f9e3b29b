/*
 * Results of repairing an in-app purchase payment.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum IapPaymentRepairResultEnum {
        COMPLETED,
        REPAIR,
        INVALID
    }
}
