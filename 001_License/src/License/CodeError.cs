/*
 * Exception hierarchy for license code errors; the subclasses add no members and differ by type.
 */
using System;

namespace License
{
    public class CodeError:Exception
    {
    }

    public class CodeForNoneOfApplicationError: CodeError
    {
    }

    public class CodeChecksummError:CodeError
    {
    }

    public class CodeTypeError: CodeError
    {

    }
}
