// Client class of ObleTra.Controls.ExpressionControl: the formula editor popup (TALMETIAExpressionPanel).
(function (window) {
    var fieldGlobals = ["__inventoryFields", "__customerFields", "__salesOrderFields", "__salesOrderLinesFields",
        "__invoiceFields", "__invoiceLineFields", "__itemClassFields", "__projectFields", "__projectTaskFields",
        "__contractFields", "__contractItemFields", "__contractDetailFields", "__recurringItemFields"];

    // options: input (the screen's formula box), panel, list (lst), text (txt), label (lblValidate), the buttons
    // validate, save and cancel, and callBack(command, argument, done): sends a page callback, hands its answer to done.
    function ExpressionControl(options) {
        var self = this;
        this.options = options;
        options.list.ondblclick = function () { self.insertField(options.list.value); };
        options.validate.onclick = function () { self.validate(); return false; };
        options.save.onclick = function () { self.save(); return false; };
        options.cancel.onclick = function () { self.close(); return false; };
    }

    ExpressionControl.prototype.fields = function () {
        var fields = [];
        fieldGlobals.forEach(function (name) {
            if (window[name]) fields = fields.concat(window[name].split(","));
        });
        return fields;
    };

    ExpressionControl.prototype.open = function () {
        var o = this.options;
        while (o.list.options.length) o.list.remove(0);
        this.fields().forEach(function (field) {
            var option = window.document.createElement("option");
            option.value = option.text = field;
            o.list.add(option);
        });
        o.text.value = o.input.value;
        o.label.textContent = "";
        o.panel.style.display = "block";
    };

    ExpressionControl.prototype.insertField = function (field) {
        var text = this.options.text, start = text.selectionStart || 0, end = text.selectionEnd || start;
        text.value = text.value.substring(0, start) + field + text.value.substring(end);
        text.selectionStart = text.selectionEnd = start + field.length;
    };

    // The page posts txt with the callback; the answer is "labelId&parser error&" or "labelId&&Validation passed.".
    ExpressionControl.prototype.validate = function () {
        var label = this.options.label;
        this.options.callBack("ReadFormula", "", function (result) {
            var parts = result.split("&");
            (window.document.getElementById(parts[0]) || label).textContent = parts.slice(1).join("");
        });
    };

    ExpressionControl.prototype.save = function () {
        this.options.input.value = this.options.text.value;
        this.close();
    };

    ExpressionControl.prototype.close = function () {
        this.options.panel.style.display = "none";
    };

    window.ExpressionControl = ExpressionControl;
})(window);
